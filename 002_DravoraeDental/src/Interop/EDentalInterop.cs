using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace Dravora.eDental.Interop
{
    /// <summary>
    /// COM entry point. Exceptions never leave through COM: Execute reports them through the
    /// callback and Func returns them as the "error" JSON.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("247F5D10-AC14-43DB-B3F7-2C83D2C8A80C")]
    public class EDentalInterop : IEDentalInterop
    {
        /// <summary>
        /// The callback pointer arrives as an int, so it must fit in 32 bits.
        /// </summary>
        public void Initialize(string staticJson, int callbackPointer, int userData)
        {
            var nativeCallback = Marshal.GetDelegateForFunctionPointer<NativeCallback>(new IntPtr(callbackPointer));
            EDentalServices.Initialize(staticJson, new CallbackAdapter(nativeCallback, userData));
        }

        /// <summary>
        /// For requests whose outcome reaches the host later through the callback. Returns 0, or 1
        /// when the request failed.
        /// </summary>
        public int Execute(string json)
        {
            try
            {
                EDentalServices.HandleRequest(json);
                return 0;
            }
            catch (Exception ex)
            {
                EDentalServices.Callback?.Callback(InteropHelper.GetJsonResponse("error", ex.ToString()));
                return 1;
            }
        }

        /// <summary>
        /// For requests answered at once: returns the result as JSON.
        /// </summary>
        public string Func(string json)
        {
            try
            {
                return JsonConvert.SerializeObject(EDentalServices.HandleRequest(json), Formatting.Indented);
            }
            catch (Exception ex)
            {
                return InteropHelper.GetJsonResponse("error", ex.ToString());
            }
        }

        private class CallbackAdapter : IEDentalCallback
        {
            private readonly NativeCallback nativeCallback;
            private readonly int userData;
            private readonly object locker = new object();

            public CallbackAdapter(NativeCallback nativeCallback, int userData)
            {
                this.nativeCallback = nativeCallback;
                this.userData = userData;
            }

            public void Callback(string json)
            {
                // Replies arrive on adapter threads: one at a time enters the native callback.
                lock (locker) nativeCallback(json, userData);
            }
        }

        /// <summary>
        /// The message is marshalled as a UTF-16 string. This signature must match the native
        /// function.
        /// </summary>
        private delegate void NativeCallback([MarshalAs(UnmanagedType.LPWStr)] string json, int userData);
    }
}
