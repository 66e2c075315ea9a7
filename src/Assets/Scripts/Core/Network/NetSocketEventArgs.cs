/*
 * Carries an optional payload object with socket events. The parameterless constructor leaves Data
 * null, and the payload is set only at construction and exposed through a read-only getter.
 */
using System;

namespace Assets.Scripts.Core.Network
{
    public class NetSocketEventArgs : EventArgs
    {
        object data;
        public NetSocketEventArgs()
        {
            data = null;
        }

        public NetSocketEventArgs(object data)
        {
            this.data = data;
        }

        public object Data
        {
            get
            {
                return data;
            }
        }
    }
}
