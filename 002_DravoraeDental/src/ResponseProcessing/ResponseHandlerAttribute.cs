/*
 * Marks a response handler class with the XML root element name it handles; a class can carry only
 * one, and subclasses do not inherit it.
 */
using System;

namespace Dravora.eDental.ResponseProcessing
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ResponseHandlerAttribute : Attribute
    {
        public ResponseHandlerAttribute(string envelopeName)
        {
            EnvelopeName = envelopeName;
        }

        public string EnvelopeName { get; }
    }
}
