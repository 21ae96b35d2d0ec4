/*
 * Chart entry for one tooth, adding annotation, surfaces and material to the tooth data inherited
 * from NhsTooth.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class NhsChartItem : NhsTooth
    {
        public enum AnnotationCode
        {
            /// <summary>
            /// None is the zero value. It is therefore the default for a new item, and it is what
            /// ChartBuilder treats as an error when a mapping returns it.
            /// </summary>
            None,
            Missing,
            MissingSpaceClosed,
            RootPresent,
            ToBeExtracted,
            ArtificialPresent,
            CrownPresent,
            BridgeRetainerPresent,
            BridgePonticPresent,
            Filling,
            GoldInlay,
        }

        public enum MaterialCode
        {
            None,
            Amalgam,
            Resin,
            Glass
        }

        /// <summary>
        /// ChartBuilder's object initializer uses this parameterless constructor.
        /// </summary>
        public NhsChartItem()
        {
        }

        public NhsChartItem(int tooth, bool supernumerary, AnnotationCode annotation, string surfaces, MaterialCode material) : base(tooth, supernumerary)
        {
            Annotation = annotation;
            Surfaces = surfaces;
            Material = material;
        }

        /// <summary>
        /// StringEnumConverter writes enum names to JSON, so renaming members changes the output
        /// while reordering them does not.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public AnnotationCode Annotation { get; set; }
        public string Surfaces { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public MaterialCode Material { get; set; }

        public override string ToString()
        {
            return $"{base.ToString()}, {Surfaces}, {Annotation}, {Material}";
        }
    }
}
