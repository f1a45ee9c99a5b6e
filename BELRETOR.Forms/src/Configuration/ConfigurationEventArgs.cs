/*
 * Event data that hands one configuration object, of any type, from the event's sender to its
 * handlers.
 */
using System;
using BELRETOR.Resources;

namespace BELRETOR.Forms.Configuration
{
    public class ConfigurationEventArgs : EventArgs
    {
        private object configObject;
        public object ConfigObject
        {
            get { return configObject; }
            set { configObject = value; }
        }
    }
}
