/*
 * Builds a class at runtime with Reflection.Emit, with one public read-write property for each
 * dictionary entry, each backed by a private field. CompileResultType defines the type in a fresh
 * dynamic assembly on each call and then adds the properties. CreateNewObject compiles a type and
 * stores both the type and a new instance of it in the static fields, replacing whatever they held
 * before.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Common
{
    public static class CustomTypeBuilder
    {
        /// <summary>
        /// Shared by all callers and overwritten by each CreateNewObject call.
        /// </summary>
        public static object myObject;
        public static Type mytype;

        public static void CreateNewObject(Dictionary<string, Type> PropNameTypeList)
        {
            mytype = CompileResultType(PropNameTypeList);
            myObject = Activator.CreateInstance(mytype);
        }

        public static Type CompileResultType(Dictionary<string, Type> PropNameTypeList)
        {
            TypeBuilder tb = GetTypeBuilder();
            // A public parameterless constructor lets Activator.CreateInstance build the type.
            ConstructorBuilder constructor = tb.DefineDefaultConstructor(MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName);

            foreach (var val in PropNameTypeList)
                CreateProperty(tb, val.Key, val.Value);

            Type objectType = tb.CreateType();
            return objectType;
        }

        /// <summary>
        /// Each call defines a new run-only dynamic assembly, so every compiled type is a separate
        /// type even though all of them are named MyDynamicType.
        /// </summary>
        private static TypeBuilder GetTypeBuilder()
        {
            var typeSignature = "MyDynamicType";
            var an = new AssemblyName(typeSignature);
            AssemblyBuilder assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(an, AssemblyBuilderAccess.Run);
            ModuleBuilder moduleBuilder = assemblyBuilder.DefineDynamicModule("MainModule");
            TypeBuilder tb = moduleBuilder.DefineType(typeSignature,
                                TypeAttributes.Public |
                                TypeAttributes.Class |
                                TypeAttributes.AutoClass |
                                TypeAttributes.AnsiClass |
                                TypeAttributes.BeforeFieldInit |
                                TypeAttributes.AutoLayout,
                                null);
            return tb;
        }

        /// <summary>
        /// Adds a property named propertyName with a get_ and set_ accessor pair over a private
        /// field whose name has a leading underscore.
        /// </summary>
        private static void CreateProperty(TypeBuilder tb, string propertyName, Type propertyType)
        {
            FieldBuilder fieldBuilder = tb.DefineField("_" + propertyName, propertyType, FieldAttributes.Private);

            PropertyBuilder propertyBuilder = tb.DefineProperty(propertyName, PropertyAttributes.HasDefault, propertyType, null);
            MethodBuilder getPropMthdBldr = tb.DefineMethod("get_" + propertyName, MethodAttributes.Public | MethodAttributes.SpecialName, propertyType, Type.EmptyTypes);
            ILGenerator getIl = getPropMthdBldr.GetILGenerator();

            // Getter body: load this, read the field and return it.
            getIl.Emit(OpCodes.Ldarg_0);
            getIl.Emit(OpCodes.Ldfld, fieldBuilder);
            getIl.Emit(OpCodes.Ret);

            MethodBuilder setPropMthdBldr =
                tb.DefineMethod("set_" + propertyName,
                  MethodAttributes.Public |
                  MethodAttributes.SpecialName,
                  null, new[] { propertyType });

            ILGenerator setIl = setPropMthdBldr.GetILGenerator();
            Label modifyProperty = setIl.DefineLabel();
            Label exitSet = setIl.DefineLabel();

            setIl.MarkLabel(modifyProperty);
            // Setter body: load this and the incoming value, store the value in the field, then
            // return.
            setIl.Emit(OpCodes.Ldarg_0);
            setIl.Emit(OpCodes.Ldarg_1);
            setIl.Emit(OpCodes.Stfld, fieldBuilder);

            setIl.Emit(OpCodes.Nop);
            setIl.MarkLabel(exitSet);
            setIl.Emit(OpCodes.Ret);

            // Linking the accessors is what makes reflection see them as the property's getter and
            // setter.
            propertyBuilder.SetGetMethod(getPropMthdBldr);
            propertyBuilder.SetSetMethod(setPropMthdBldr);
        }
    }
}
