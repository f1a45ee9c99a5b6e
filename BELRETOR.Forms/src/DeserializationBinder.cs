/*
 * Decides which type each name in a serialized document image binds to. The two document type
 * names always map to the type given to the constructor. Every other name is resolved and checked
 * against the allowed lists, and a refused name throws SerializationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BELRETOR.Forms
{
    public sealed class DeserializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        // Besides the expected type and the types of the program's data assemblies, the images
        // hold only these framework types, generic ones with allowed arguments, and arrays of
        // allowed types.
        private static readonly string[] dataAssemblies = { "BELRETOR", "BELRETOR.Forms" };
        private static readonly Type[] frameworkTypes = { typeof(string), typeof(decimal), typeof(DateTime), typeof(Version), typeof(System.Data.DataSet), typeof(System.Data.DataTable) };
        private static readonly Type[] genericTypes = { typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>), typeof(EqualityComparer<>).Assembly.GetType("System.Collections.Generic.GenericEqualityComparer`1") };

        private Type type;
        public DeserializationBinder(Type type)
        {
            this.type = type;
        }
        /// <summary>
        /// The type name is compared in lower case and the stored assembly name is ignored, so an
        /// image written as either document class binds to whatever type this binder was built
        /// with.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            List<string> bindableTypes = new List<string>() { "belretor.forms.webdocument", "belretor.forms.guidocument" };
            if (!bindableTypes.Contains(typeName.ToLower()))
            {
                // Any other type an image names is refused before it is made.
                Type bound = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
                if (bound == null || !IsAllowed(bound))
                    throw new SerializationException("Type not allowed: " + typeName);
                return bound;
            }

            return this.type;
        }

        /// <summary>
        /// Checks recursively: an array by its element type, a generic by its definition and every
        /// argument; Dictionary&lt;string, int[]&gt; passes because Dictionary&lt;,&gt; is listed,
        /// string is a framework type and int[] reduces to the primitive int.
        /// </summary>
        private bool IsAllowed(Type t)
        {
            if (t.IsArray)
                return IsAllowed(t.GetElementType());
            if (t.IsGenericType)
                return genericTypes.Contains(t.GetGenericTypeDefinition()) && t.GetGenericArguments().All(IsAllowed);
            // A type from one of the data assemblies passes whatever its namespace, since only the
            // assembly's simple name is compared.
            return t == type || t.IsPrimitive || frameworkTypes.Contains(t) || dataAssemblies.Contains(t.Assembly.GetName().Name);
        }
    }
}
