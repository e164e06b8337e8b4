using System;

namespace App.Settings {
    /// <summary>
    /// Mutable holder pairing a label and runtime type with a value getter.
    /// </summary>
    internal sealed class TypeDescriptor {
        public string Label;
        public DynamicAccessorFactory.ValueGetter Target;
        public Type RuntimeType;

        /// <summary>
        /// Shared by every instance; null until assigned.
        /// </summary>
        internal static char[] Separators;

        public TypeDescriptor() {
        }
    }
}
