// Stand-in for the Femap host: late binding (dynamic) on entity objects as COM dispatch does it:
// member names match without regard to case, and enum results come back as ints (FE_OK is -1).
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace femap
{
    public abstract class Dispatchable : IDynamicMetaObjectProvider
    {
        DynamicMetaObject IDynamicMetaObjectProvider.GetMetaObject(Expression parameter) => new Dispatch(parameter, this);
    }

    sealed class Dispatch : DynamicMetaObject
    {
        internal Dispatch(Expression expression, object value) : base(expression, BindingRestrictions.Empty, value) { }

        BindingRestrictions TypeRestriction => BindingRestrictions.GetTypeRestriction(Expression, LimitType);
        Expression Target => Expression.Convert(Expression, typeof(object));
        static MethodInfo Helper(string name) => typeof(Dispatch).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic);

        public override DynamicMetaObject BindGetMember(GetMemberBinder binder) =>
            new DynamicMetaObject(Expression.Call(Helper(nameof(GetProperty)), Target, Expression.Constant(binder.Name)), TypeRestriction);

        public override DynamicMetaObject BindSetMember(SetMemberBinder binder, DynamicMetaObject value) =>
            new DynamicMetaObject(Expression.Call(Helper(nameof(SetProperty)), Target, Expression.Constant(binder.Name), Expression.Convert(value.Expression, typeof(object))), TypeRestriction);

        public override DynamicMetaObject BindInvokeMember(InvokeMemberBinder binder, DynamicMetaObject[] args)
        {
            var array = Expression.Variable(typeof(object[]));
            var result = Expression.Variable(typeof(object));
            var body = new List<Expression>
            {
                Expression.Assign(array, Expression.NewArrayInit(typeof(object), args.Select(a => Expression.Convert(a.Expression, typeof(object))))),
                Expression.Assign(result, Expression.Call(Helper(nameof(Invoke)), Target, Expression.Constant(binder.Name), array)),
            };
            for (var i = 0; i < args.Length; i++)
                if (args[i].Expression is ParameterExpression p && p.IsByRef)
                    body.Add(Expression.Assign(p, Expression.Convert(Expression.ArrayIndex(array, Expression.Constant(i)), p.Type)));
            body.Add(result);
            return new DynamicMetaObject(Expression.Block(new[] { array, result }, body), TypeRestriction);
        }

        static object Com(object value) => value is Enum ? Convert.ToInt32(value) : value;

        /// <summary>
        /// A name that matches no plain property throws MissingMemberException in this stub, while
        /// late binding on a real COM object reports an unknown name as a COMException
        /// (DISP_E_UNKNOWNNAME), so code that catches one of these will not catch the other.
        /// </summary>
        static PropertyInfo Property(object target, string name) =>
            target.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0)
            ?? target.GetType().GetProperties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0)
            ?? throw new MissingMemberException(target.GetType().Name, name);

        static object GetProperty(object target, string name) => Com(Property(target, name).GetValue(target));

        static object SetProperty(object target, string name, object value)
        {
            var p = Property(target, name);
            p.SetValue(target, To(value, p.PropertyType));
            return value;
        }

        static object To(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value) || type == typeof(object)) return value;
            return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
        }

        static object Invoke(object target, string name, object[] args)
        {
            var m = target.GetType().GetMethods().Where(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase) && x.GetParameters().Length == args.Length)
                .OrderBy(x => x.Name == name ? 0 : 1).FirstOrDefault() ?? throw new MissingMethodException(target.GetType().Name, name);
            var ps = m.GetParameters();
            var values = args.Select((a, i) => ps[i].IsOut ? null : To(a, ps[i].ParameterType.IsByRef ? ps[i].ParameterType.GetElementType() : ps[i].ParameterType)).ToArray();
            var r = m.Invoke(target, values);
            for (var i = 0; i < ps.Length; i++)
                if (ps[i].ParameterType.IsByRef) args[i] = Com(values[i]);
            return Com(r);
        }
    }
}
