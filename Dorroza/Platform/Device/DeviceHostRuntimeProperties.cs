/*
 * Reports the running host's details: the executing assembly's version, looked up on first read
 * and then cached, and the local time at which this instance was created.
 */
using System;
using System.Reflection;
using Dorroza.Application;

namespace Dorroza.Platform.Device
{
    internal class DeviceHostRuntimeProperties : IDeviceHostRuntimeProperties
    {
        private Version _version;

        public Version Version
        {
            get
            {
                if (_version == null)
                {
                    _version = Assembly.GetExecutingAssembly().GetName().Version;
                }

                return _version;
            }
        }

        /// <summary>
        /// Set once when the object is built, so it never changes afterwards.
        /// </summary>
        public DateTimeOffset LaunchedTime { get; } = DateTimeOffset.Now;
    }
}
