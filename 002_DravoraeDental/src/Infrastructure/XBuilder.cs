/*
 * Builds LINQ to XML elements that share one namespace, plus Optional helpers that return null
 * when content should be left out. XElement ignores null content, so Optional results can be
 * passed straight into Element calls.
 */
using System;
using System.Xml.Linq;

namespace Dravora.eDental.Infrastructure
{
	public class XBuilder
	{
		private readonly XNamespace ns;

		public XBuilder() : this(XNamespace.None)
		{
		}

		private XBuilder(XNamespace ns)
		{
			this.ns = ns;
		}

		/// <summary>
		/// A null or empty name means no namespace, as with the parameterless constructor.
		/// </summary>
		public XBuilder(string namespaceName)
			: this(string.IsNullOrEmpty(namespaceName) ? XNamespace.None : namespaceName)
		{
		}

		public XElement Element(string name)
		{
			return new XElement(ns + name);
		}

		public XElement Element(string name, object content)
		{
			return new XElement(ns + name, content);
		}

		/// <summary>
		/// Used when two or more content items are passed.
		/// </summary>
		public XElement Element(string name, params object[] content)
		{
			return new XElement(ns + name, content);
		}

		/// <summary>
		/// The item is handed to create, which runs only when the item is non-null.
		/// </summary>
		public object Optional<T>(T item, Func<T, object> create)
		{
			return item == null ? null : create(item);
		}

		public object Optional<T>(T item, Func<object> create) where T : class
		{
			return item == null ? null : create();
		}

		/// <summary>
		/// Strings that are empty or only whitespace count as absent, not just null ones.
		/// </summary>
		public object Optional(string s, Func<string, object> create)
		{
			return Optional(s, value => !string.IsNullOrWhiteSpace(value), create);
		}

		public object Optional(bool b, Func<object> create)
		{
			return b ? create() : null;
		}

		public object Optional<T>(T item, Func<T, bool> predicate, Func<T, object> create)
		{
			return predicate(item) ? create(item) : null;
		}

		/// <summary>
		/// The predicate only decides whether content is present; create does not receive the item.
		/// </summary>
		public object Optional<T>(T item, Func<T, bool> predicate, Func<object> create)
		{
			return predicate(item) ? create() : null;
		}
	}
}
