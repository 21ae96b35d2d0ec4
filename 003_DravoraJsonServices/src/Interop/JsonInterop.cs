/*
 * Exposes the JSON services to COM callers: Initialize wires a native logging function pointer
 * into EntryPoint, and Execute passes request JSON through. Neither method lets an exception
 * escape; Initialize returns the exception text and Execute returns a JSON error object.
 */
using System;
using System.Runtime.InteropServices;
using Dravora.JsonServices.Application;
using Dravora.JsonServices.Exceptions;
using Newtonsoft.Json;

namespace Dravora.JsonServices.Interop
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("026FD108-86A3-4186-9B45-82D65B653EA1")]
    public class JsonInterop : IJsonInterop
    {
        /// <summary>
        /// Returns "OK" on success, otherwise the full ex.ToString() text, so callers must compare
        /// the result against "OK".
        /// </summary>
        public string Initialize(string jsonServiceSettings, int logCallbackPointer, int userData)
        {
            try
            {
                var logCallback = CreateInteropDelegate<NativeCallback>(logCallbackPointer);
                EntryPoint.Initialize(jsonServiceSettings, new CallbackAdapter(logCallback, userData));
                return "OK";
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        private static T CreateInteropDelegate<T>(int functionPointer)
        {
            return Marshal.GetDelegateForFunctionPointer<T>(new IntPtr(functionPointer));
        }

        public string Execute(string json)
        {
            try
            {
                return EntryPoint.ExecuteJsonRequest(json);
            }
            catch (Exception ex)
            {
                return WrapException(ex);
            }
        }

        private static string WrapException(Exception ex)
        {
            // Output shape: an "error" object holding the exception's full type name and message,
            // indented.
            return JsonConvert.SerializeObject(new {error = new {type = ex.GetType().FullName, message = ex.Message}}, Formatting.Indented);
        }

        private class CallbackAdapter : IJsonServicesCallback
        {
            private readonly NativeCallback nativeCallback;
            private readonly int            userData;
            private readonly object         locker;

            public CallbackAdapter(NativeCallback nativeCallback, int userData)
            {
                this.nativeCallback = nativeCallback;
                this.userData       = userData;
                locker              = new object();
            }

            public void Callback(string message)
            {
                // The lock serializes calls so the native callback never runs on two threads at
                // once through this adapter.
                lock (locker) nativeCallback(message, userData);
            }
        }

        /// <summary>
        /// The message is marshalled as a pointer to a UTF-16 string; userData is passed back
        /// unchanged with every call.
        /// </summary>
        private delegate void NativeCallback([MarshalAs(UnmanagedType.LPWStr)] string message, int userData);
    }
}
