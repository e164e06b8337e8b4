/*
 * Builds and caches reflection-based accessors for settings objects: type-name lookups in both
 * directions, parameterless construction, and getter and setter delegates compiled from IL with
 * DynamicMethod. Each cache is a SyncDictionary read with TryRead and filled on a miss with
 * AddIfAbsent, and the value built on that miss is what the call returns. The four static Create
 * methods emit one of two IL shapes, chosen by MenuControllerBase.IsSimpleType on the target type:
 * one works on the object reference directly, the other unboxes the target into a local, works on
 * its address and boxes that copy back. GetMembers pairs each eligible public instance property or
 * field with a compiled getter and its type, and all instance calls go through the singleton
 * Instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Serialization;

namespace App.Settings
{
    internal sealed partial class DynamicAccessorFactory
    {
        /// <summary>
        /// Reads one member from the target passed as object; value-type results come back boxed by
        /// the emitted code.
        /// </summary>
        internal delegate object ValueGetter(object target);

        /// <summary>
        /// Writes value into target and returns the object the caller should keep: the same
        /// reference in the by-reference IL shape, or a freshly boxed copy in the unbox-to-local
        /// shape.
        /// </summary>
        internal delegate object ValueSetter(object target, object value);

        /// <summary>
        /// Takes no arguments and returns a new instance typed as object, boxed when the emitted IL
        /// boxes it.
        /// </summary>
        internal delegate object ConstructorDelegate();

        /// <summary>
        /// Assigned once in the static constructor; the private constructor means this is the only
        /// instance created within the class.
        /// </summary>
        public static readonly DynamicAccessorFactory Instance;

        /// <summary>
        /// Read only by GetMembers while it builds a type's list for the first time; once a list is
        /// cached, changing this flag does not alter it.
        /// </summary>
        public bool EnableDynamicEmit;

        /// <summary>
        /// Caches the result of ControlsNamespace.GetTypeFullName per Type so it is computed once
        /// per type.
        /// </summary>
        private SyncDictionary<Type, string> typeNames = new SyncDictionary<Type, string>();

        /// <summary>
        /// Reverse cache from a name to the resolved Type, filled by GetTypeByName.
        /// </summary>
        private SyncDictionary<string, Type> typesByName = new SyncDictionary<string, Type>();

        /// <summary>
        /// Holds one compiled parameterless constructor per type, so IL is emitted only on the
        /// first CreateInstance for that type.
        /// </summary>
        private SyncDictionary<Type, DynamicAccessorFactory.ConstructorDelegate> constructors = new SyncDictionary<Type, DynamicAccessorFactory.ConstructorDelegate>();

        /// <summary>
        /// Caches the descriptor list GetMembers built for each type; callers receive the cached
        /// List itself, so changes they make to it are seen by later callers.
        /// </summary>
        private SyncDictionary<Type, List<TypeDescriptor>> members = new SyncDictionary<Type, List<TypeDescriptor>>();

        private DynamicAccessorFactory()
        {
        }

        internal string GetTypeName(Type type)
        {
            string name;
            // On a hit the cached name is returned; on a miss the name is computed, stored, and
            // the freshly computed value is returned.
            if (!typeNames.TryRead(type, out name))
            {
                string result = ControlsNamespace.GetTypeFullName<Type>(type, 'Ś', 341);
                typeNames.AddIfAbsent(type, result);
                return result;
            }
            return name;
        }

        internal Type GetTypeByName(string name)
        {
            Type type;
            // Same read-then-fill pattern as GetTypeName; the stored value uses an as-cast to
            // Type, while the returned value uses a direct cast.
            if (!typesByName.TryRead(name, out type))
            {
                object result = ProgressDialog.GetTypeByName<string>(name, 432, 'Ǟ');
                typesByName.AddIfAbsent(name, result as Type);
                return (Type)result;
            }
            return type;
        }

        /// <summary>
        /// Returns a new instance through a cached delegate, building it on the first call per
        /// type; any failure while building or invoking is rethrown as an Exception whose message
        /// includes the type's full and assembly-qualified names and whose inner exception is the
        /// original.
        /// </summary>
        internal object CreateInstance(Type type)
        {
            DynamicAccessorFactory.ConstructorDelegate constructor;
            object instance;
            try
            {
                if (!constructors.TryRead(type, out constructor))
                {
                    // The dynamic method is owned by the requested type with visibility checks
                    // left on, returns object and takes no parameters, matching
                    // ConstructorDelegate.
                    DynamicMethod method = new DynamicMethod(ExceptionMessages.LookupString(6L, 315538064, 1), MethodAttributes.Static | MethodAttributes.FamANDAssem | MethodAttributes.Family, CallingConventions.Standard, typeof(object), null, type, false);
                    ILGenerator il = FlatGroupBox.GetILGenerator<DynamicMethod>(method, 945, 992);
                    // This branch picks the reference form, newobj on the constructor found for
                    // Type.EmptyTypes followed by ret; the other branch builds the value without
                    // calling a constructor.
                    if (MenuControllerBase.IsSimpleType<Type>(type, 766, 'ˣ'))
                    {
                        BrowserScanner.EmitConstructorCall<ConstructorInfo, ILGenerator>(il, System.Reflection.Emit.OpCodes.Newobj, CookieAdder.GetConstructor<Type>(type, Type.EmptyTypes, 'Q', 32), '̻', 832);
                        DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Ret, 519, 582);
                        constructor = (DynamicAccessorFactory.ConstructorDelegate)Shared.CreateDelegate<Type, DynamicMethod>(method, typeof(DynamicAccessorFactory.ConstructorDelegate), 791, 779);
                    }
                    else
                    {
                        // In this branch the IL is ldloca of the local, initobj to zero it,
                        // ldloc.0, box, ret, so the result is a boxed default value; ldloc.0
                        // assumes this local is the first one declared.
                        LocalBuilder localBuilder = LayoutHelper.DeclareLocal<ILGenerator, Type>(il, type, 782, '͟');
                        TextCutter.EmitLocal<ILGenerator, LocalBuilder>(il, System.Reflection.Emit.OpCodes.Ldloca_S, localBuilder, 'Ʋ', 422);
                        MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Initobj, type, '(', 75);
                        DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Ldloc_0, 144, 209);
                        MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Box, type, '!', 66);
                        il.Emit(System.Reflection.Emit.OpCodes.Ret);
                        constructor = (DynamicAccessorFactory.ConstructorDelegate)method.CreateDelegate(typeof(DynamicAccessorFactory.ConstructorDelegate));
                    }
                    // Stored only after the delegate is complete, so a concurrent reader never
                    // sees a half-built entry.
                    constructors.AddIfAbsent(type, constructor);
                }
                // Invoked on every call, including the first, so each call gets a distinct new
                // object.
                instance = constructor.Invoke();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(Shared.LookupString(1132627137, null, 4), type.FullName, type.AssemblyQualifiedName), ex);
            }
            return instance;
        }

        /// <summary>
        /// Not cached here; each call emits a new dynamic method, with skipVisibility set so
        /// non-public fields of the owner can be written.
        /// </summary>
        internal static DynamicAccessorFactory.ValueSetter CreateFieldSetter(Type type, FieldInfo field)
        {
            Type[] parameters = new Type[2]
            {
                typeof(object),
                typeof(object)
            };
            DynamicMethod method = new DynamicMethod(ExceptionMessages.LookupString(3L, 315538070, 7), typeof(object), parameters, type, true);
            ILGenerator il = FlatGroupBox.GetILGenerator<DynamicMethod>(method, 811, 890);
            // By-reference shape: the IL is ldarg.0, ldarg.1, then castclass for a reference-typed
            // field or unbox.any for a value-typed one, stfld, and ldarg.0 so the original target
            // is returned.
            if (MenuControllerBase.IsSimpleType<Type>(type, 676, 'ʹ'))
            {
                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                if (!field.FieldType.IsValueType)
                {
                    il.Emit(System.Reflection.Emit.OpCodes.Castclass, field.FieldType);
                }
                else
                {
                    il.Emit(System.Reflection.Emit.OpCodes.Unbox_Any, field.FieldType);
                }
                il.Emit(System.Reflection.Emit.OpCodes.Stfld, field);
                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
            }
            else
            {
                // Value-copy shape: unbox.any copies the boxed target into local 0, the field is
                // stored through that local's address, and the local is boxed again; for example a
                // boxed struct with X = 1 passed with value 5 yields a new box with X = 5, while
                // the argument box still holds 1.
                LocalBuilder localBuilder = LayoutHelper.DeclareLocal<ILGenerator, Type>(il, type, 779, '͚');
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Ldarg_0, 247, 182);
                MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Unbox_Any, type, 'Ķ', 341);
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Stloc_0, 575, 638);
                TextCutter.EmitLocal<ILGenerator, LocalBuilder>(il, System.Reflection.Emit.OpCodes.Ldloca_S, localBuilder, 'Ɵ', 395);
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Ldarg_1, 417, 480);
                // The incoming value is converted to the field's type by castclass or unbox.any
                // depending on IsSimpleType of that type, mirroring the choice made for the
                // target.
                if (MenuControllerBase.IsSimpleType<Type>(DayOfWeekReader.GetFieldType<FieldInfo>(field, '<', 54), 903, 'Κ'))
                {
                    MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Castclass, DayOfWeekReader.GetFieldType<FieldInfo>(field, 'ê', 224), '÷', 148);
                }
                else
                {
                    MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Unbox_Any, DayOfWeekReader.GetFieldType<FieldInfo>(field, '\u0003', 9), 'ŕ', 310);
                }
                LinkExtractor.EmitField<ILGenerator, FieldInfo>(il, System.Reflection.Emit.OpCodes.Stfld, field, 885, '̭');
                il.Emit(System.Reflection.Emit.OpCodes.Ldloc_0);
                il.Emit(System.Reflection.Emit.OpCodes.Box, type);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
            }
            // The delegate signature must match the two object parameters and object return
            // declared above, or CreateDelegate throws.
            return (DynamicAccessorFactory.ValueSetter)method.CreateDelegate(typeof(DynamicAccessorFactory.ValueSetter));
        }

        /// <summary>
        /// Returns null when the property has no setter found by EditorForm.GetPropertySetter, so
        /// callers must check before invoking.
        /// </summary>
        internal static DynamicAccessorFactory.ValueSetter CreatePropertySetter(Type type, PropertyInfo property)
        {
            MethodInfo setter = EditorForm.GetPropertySetter<PropertyInfo>(property, 191, 179);
            if (setter == null)
            {
                return null;
            }
            Type[] parameters = new Type[2]
            {
                typeof(object),
                typeof(object)
            };
            DynamicMethod method = new DynamicMethod(ExceptionMessages.LookupString(14L, 315538068, 5), typeof(object), parameters, type);
            ILGenerator il = FlatGroupBox.GetILGenerator<DynamicMethod>(method, 990, 911);
            // By-reference shape: the target is cast to the declaring type, the value is unboxed
            // when the property type is not a class and cast otherwise, the setter is called with
            // callvirt, and the target itself is pushed as the return value.
            if (MenuControllerBase.IsSimpleType<Type>(type, 801, '̼'))
            {
                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                il.Emit(System.Reflection.Emit.OpCodes.Castclass, property.DeclaringType);
                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                if (!property.PropertyType.IsClass)
                {
                    il.Emit(System.Reflection.Emit.OpCodes.Unbox_Any, property.PropertyType);
                }
                else
                {
                    il.Emit(System.Reflection.Emit.OpCodes.Castclass, property.PropertyType);
                }
                il.EmitCall(System.Reflection.Emit.OpCodes.Callvirt, setter, null);
                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
            }
            else
            {
                // Value-copy shape: the setter runs on the address of the unboxed local with call
                // rather than callvirt, and the updated local is boxed as the return, so the
                // caller must keep the returned object.
                LocalBuilder localBuilder = LayoutHelper.DeclareLocal<ILGenerator, Type>(il, type, 213, '\u0084');
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Ldarg_0, 83, 18);
                MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Unbox_Any, type, 'Ɲ', 510);
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Stloc_0, 166, 231);
                TextCutter.EmitLocal<ILGenerator, LocalBuilder>(il, System.Reflection.Emit.OpCodes.Ldloca_S, localBuilder, '\u0383', 919);
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Ldarg_1, 946, 1011);
                if (MenuControllerBase.IsSimpleType<Type>(MenuControllerBase.GetPropertyType<PropertyInfo>(property, 259, 347), 664, 'ʅ'))
                {
                    MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Castclass, MenuControllerBase.GetPropertyType<PropertyInfo>(property, 263, 351), '̱', 850);
                }
                else
                {
                    MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Unbox_Any, MenuControllerBase.GetPropertyType<PropertyInfo>(property, 183, 239), 'ȑ', 626);
                }
                ControlAccessor.EmitCall<ILGenerator, MethodInfo>(il, System.Reflection.Emit.OpCodes.Call, setter, null, 557, 521);
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Ldloc_0, 474, 411);
                il.Emit(System.Reflection.Emit.OpCodes.Box, type);
            }
            // Shared by both shapes; each branch leaves exactly one object on the stack before
            // this ret.
            il.Emit(System.Reflection.Emit.OpCodes.Ret);
            return (DynamicAccessorFactory.ValueSetter)method.CreateDelegate(typeof(DynamicAccessorFactory.ValueSetter));
        }

        /// <summary>
        /// Emits a getter with skipVisibility set; unlike CreatePropertyGetter this never returns
        /// null in the code shown.
        /// </summary>
        internal static DynamicAccessorFactory.ValueGetter CreateFieldGetter(Type type, FieldInfo field)
        {
            DynamicMethod method = new DynamicMethod(ExceptionMessages.LookupString(6L, 315538069, 4), typeof(object), new Type[1]
            {
                typeof(object)
            }, type, true);
            ILGenerator il = FlatGroupBox.GetILGenerator<DynamicMethod>(method, 296, 377);
            // By-reference shape: ldarg.0 and ldfld read the field straight from the target, and
            // value-typed fields are boxed so the result fits the object return.
            if (MenuControllerBase.IsSimpleType<Type>(type, 584, 'ɕ'))
            {
                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                il.Emit(System.Reflection.Emit.OpCodes.Ldfld, field);
                if (field.FieldType.IsValueType)
                {
                    il.Emit(System.Reflection.Emit.OpCodes.Box, field.FieldType);
                }
            }
            else
            {
                // Value-copy shape: the target is unboxed into local 0 and the field is read from
                // that local's address, so the target argument is never changed.
                LocalBuilder localBuilder = LayoutHelper.DeclareLocal<ILGenerator, Type>(il, type, 1014, 'Χ');
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Ldarg_0, 51, 114);
                MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Unbox_Any, type, 'Ù', 186);
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Stloc_0, 532, 597);
                TextCutter.EmitLocal<ILGenerator, LocalBuilder>(il, System.Reflection.Emit.OpCodes.Ldloca_S, localBuilder, 'Ƀ', 599);
                LinkExtractor.EmitField<ILGenerator, FieldInfo>(il, System.Reflection.Emit.OpCodes.Ldfld, field, 475, 'ƃ');
                // Boxes only when the check on the field type passes, since a reference already
                // satisfies the object return type.
                if (CryptoWrapper.IsValueType<Type>(DayOfWeekReader.GetFieldType<FieldInfo>(field, 'ƍ', 391), 815, '̷'))
                {
                    il.Emit(System.Reflection.Emit.OpCodes.Box, field.FieldType);
                }
            }
            il.Emit(System.Reflection.Emit.OpCodes.Ret);
            return (DynamicAccessorFactory.ValueGetter)method.CreateDelegate(typeof(DynamicAccessorFactory.ValueGetter));
        }

        /// <summary>
        /// Returns null when RegistryFlags.GetPropertyGetter finds no getter, which GetMembers
        /// treats as a member to skip.
        /// </summary>
        internal static DynamicAccessorFactory.ValueGetter CreatePropertyGetter(Type type, PropertyInfo property)
        {
            MethodInfo getter = RegistryFlags.GetPropertyGetter<PropertyInfo>(property, 219, '¨');
            if (getter == null)
            {
                return null;
            }
            Type[] parameters = new Type[1]
            {
                typeof(object)
            };
            DynamicMethod method = new DynamicMethod(ExceptionMessages.LookupString(5L, 315538068, 5), typeof(object), parameters, type);
            ILGenerator il = FlatGroupBox.GetILGenerator<DynamicMethod>(method, 831, 878);
            // By-reference shape: cast the target to the declaring type, callvirt the getter, and
            // box the result when the property type is a value type.
            if (MenuControllerBase.IsSimpleType<Type>(type, 207, 'Ò'))
            {
                il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                il.Emit(System.Reflection.Emit.OpCodes.Castclass, property.DeclaringType);
                il.EmitCall(System.Reflection.Emit.OpCodes.Callvirt, getter, null);
                if (property.PropertyType.IsValueType)
                {
                    il.Emit(System.Reflection.Emit.OpCodes.Box, property.PropertyType);
                }
            }
            else
            {
                // Value-copy shape: the getter is invoked with call on the address of the unboxed
                // local, and its result is boxed with the property type when the value-type check
                // passes.
                LocalBuilder localBuilder = LayoutHelper.DeclareLocal<ILGenerator, Type>(il, type, 1022, 'ί');
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Ldarg_0, 916, 981);
                MessageDialog.EmitOpCode<ILGenerator, Type>(il, System.Reflection.Emit.OpCodes.Unbox_Any, type, 'ń', 295);
                DialogForm.EmitOpCode<ILGenerator>(il, System.Reflection.Emit.OpCodes.Stloc_0, 35, 98);
                TextCutter.EmitLocal<ILGenerator, LocalBuilder>(il, System.Reflection.Emit.OpCodes.Ldloca_S, localBuilder, '˻', 751);
                ControlAccessor.EmitCall<ILGenerator, MethodInfo>(il, System.Reflection.Emit.OpCodes.Call, getter, null, 804, 768);
                if (CryptoWrapper.IsValueType<Type>(MenuControllerBase.GetPropertyType<PropertyInfo>(property, 258, 346), 408, 'ƀ'))
                {
                    il.Emit(System.Reflection.Emit.OpCodes.Box, MenuControllerBase.GetPropertyType<PropertyInfo>(property, 162, 250));
                }
            }
            il.Emit(System.Reflection.Emit.OpCodes.Ret);
            return (DynamicAccessorFactory.ValueGetter)method.CreateDelegate(typeof(DynamicAccessorFactory.ValueGetter));
        }

        /// <summary>
        /// Builds the descriptor list once per type and caches it; properties come first in the
        /// order returned, followed by fields.
        /// </summary>
        internal List<TypeDescriptor> GetMembers(Type type)
        {
            List<TypeDescriptor> result;
            if (!members.TryRead(type, out result))
            {
                PropertyInfo[] properties = SettingsControl.GetPublicProperties<Type>(type, BindingFlags.Public | BindingFlags.Instance, 52, 51);
                result = new List<TypeDescriptor>();
                for (int i = 0; i < properties.Length; i++)
                {
                    PropertyInfo property = properties[i];
                    // Only properties passing DateAdder.CanWriteProperty are considered; the rest
                    // are never added.
                    if (DateAdder.CanWriteProperty<PropertyInfo>(property, 'ĳ', 323))
                    {
                        // With the flag off every property is skipped, so the list then holds only
                        // fields.
                        if (!EnableDynamicEmit)
                        {
                            continue;
                        }
                        object[] attributes = SettingsForm.GetCustomAttributesOf<MemberInfo, Type>(property, typeof(XmlIgnoreAttribute), false, 734, 730);
                        // Members marked XmlIgnore are left out, with the attribute looked up
                        // without inheritance.
                        if (attributes != null && attributes.Length > 0)
                        {
                            continue;
                        }
                        DynamicAccessorFactory.ValueGetter getter = CreatePropertyGetter(type, property);
                        // A property without a getter is dropped here instead of being stored with
                        // a null Target.
                        if (getter != null)
                        {
                            TypeDescriptor descriptor = new TypeDescriptor
                            {
                                Label = IconConverter.GetMemberName<MemberInfo>(property, 835, 892),
                                Target = getter,
                                RuntimeType = MenuControllerBase.GetPropertyType<PropertyInfo>(property, 132, 220)
                            };
                            result.Add(descriptor);
                        }
                    }
                }
                // Fields are not gated by EnableDynamicEmit or a writability check; only XmlIgnore
                // excludes them.
                FieldInfo[] fields = ProfileEditorForm.EditorOptions.GetFieldsOf<Type>(type, BindingFlags.Public | BindingFlags.Instance, 'ƅ', 'Ǭ');
                for (int i = 0; i < fields.Length; i++)
                {
                    FieldInfo field = fields[i];
                    object[] attributes = SettingsForm.GetCustomAttributesOf<MemberInfo, Type>(field, typeof(XmlIgnoreAttribute), false, 722, 726);
                    if (attributes == null || attributes.Length <= 0)
                    {
                        DynamicAccessorFactory.ValueGetter getter = CreateFieldGetter(type, field);
                        if (getter != null)
                        {
                            TypeDescriptor descriptor = new TypeDescriptor
                            {
                                Label = IconConverter.GetMemberName<MemberInfo>(field, 394, 437),
                                Target = getter,
                                RuntimeType = field.FieldType
                            };
                            result.Add(descriptor);
                        }
                    }
                }
                // Stored only after both loops finish, so no reader sees a partial list from this
                // call.
                members.AddIfAbsent(type, result);
            }
            return result;
        }

        /// <summary>
        /// Runs OptionsPanel.EnsureResolverHooked before Instance is created, so that call has
        /// happened before any code can reach Instance.
        /// </summary>
        static DynamicAccessorFactory()
        {
            OptionsPanel.EnsureResolverHooked();
            Instance = new DynamicAccessorFactory();
        }
    }
}
