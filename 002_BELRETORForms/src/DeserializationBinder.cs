using System;
using System.Collections.Generic;

namespace BELRETOR.Forms
{
    public sealed class DeserializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        private Type type;
        public DeserializationBinder(Type type)
        {
            this.type = type;
        }
        public override Type BindToType(string assemblyName, string typeName)
        {
            List<string> bindableTypes = new List<string>() { "belretor.forms.webdocument", "belretor.forms.guidocument" };
            if (!bindableTypes.Contains(typeName.ToLower()))
                return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

            return this.type;
        }
    }
}
