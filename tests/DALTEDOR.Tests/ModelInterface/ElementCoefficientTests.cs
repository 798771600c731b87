/*
 * Checks how ElementCoefficient resolves coefficients to elements, plot values and value-type
 * codes. FixedSelection is a remoting proxy that stands behind ISelectionRule, so the coefficients
 * need no model. The coefficient list order decides the result for an element that appears in more
 * than one coefficient.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using ModelInterface;
using ModelInterface.Coefficient;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ElementCoefficientTests
    {
        /// <summary>Selection rule that answers Items/GetEntitiesIDs with fixed element ids.</summary>
        private class FixedSelection : RealProxy
        {
            /// <summary>
            /// The element ids that every supported call returns.
            /// </summary>
            private readonly int[] _ids;
            /// <summary>
            /// Proxying ISelectionRule lets the transparent proxy be cast to that interface.
            /// </summary>
            public FixedSelection(int[] ids) : base(typeof(ISelectionRule)) { _ids = ids; }

            /// <summary>
            /// Every interface call lands here. Only the two id queries are answered, and any other
            /// member throws NotSupportedException, so a test fails if the code under test calls
            /// it.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName != "Items" && call.MethodName != "GetEntitiesIDs")
                    throw new NotSupportedException(call.MethodName);
                // Returns a copy of the array, so a caller that changes the result cannot change
                // _ids.
                return new ReturnMessage(_ids.Clone(), null, 0, call.LogicalCallContext, call);
            }
        }

        private static ElementCoefficient Coefficient(ElementCoefficientType type, double value, params int[] ids)
            => new ElementCoefficient(type) { Value = value, Selection = (ISelectionRule)new FixedSelection(ids).GetTransparentProxy() };

        [Fact]
        public void LaterCoefficientWinsForSharedElements()
        {
            var first = Coefficient(ElementCoefficientType.CwYWind, 2.5, 1, 2);
            var second = Coefficient(ElementCoefficientType.CwYWind, 4, 2, 3);

            // Element 2 appears in both coefficients; the later one in the list owns it.
            var map = ElementCoefficient.GetElementToCoefficientToMap(new[] { first, second });
            Assert.Same(first, map[1]);
            Assert.Same(second, map[2]);
            Assert.Same(second, map[3]);

            // The plot values follow the map: element 2 gets 4 from the second coefficient, not
            // 2.5 from the first.
            var values = ElementCoefficient.GetPlotValuesByType(null, new[] { first, second }, ElementCoefficientType.CwYWind);
            Assert.Equal(new Dictionary<int, double> { { 1, 2.5 }, { 2, 4 }, { 3, 4 } }, values);
        }

        [Fact]
        public void ValueTypeMustBeAllowedForType()
        {
            var wind = new ElementCoefficient(ElementCoefficientType.CwYWind);
            // Default is not an allowed value type for CwYWind, so the setter throws a plain
            // Exception.
            Assert.Throws<Exception>(() => wind.ValueType = ElementCoefficientValueType.Default);

            var growth = Coefficient(ElementCoefficientType.MarineGrowthThickness, 0.1, 5);
            growth.ValueType = ElementCoefficientValueType.None;
            // With value type None, the plotted value is 0 even though Value is 0.1.
            Assert.Equal(0.0, ElementCoefficient.GetPlotValuesByType(null, new[] { growth }, growth.Type)[5]);
            Assert.Equal("Marine Growth Thickness", growth.GetElementCoefficienteTypeName());
        }

        [Fact]
        public void PlotValueTypesNumberTheAllowedValueTypes()
        {
            var byValue = Coefficient(ElementCoefficientType.AreaWave, 1, 1);
            var byShape = Coefficient(ElementCoefficientType.AreaWave, 1, 2);
            byShape.ValueType = ElementCoefficientValueType.FromShape;
            var wrongType = Coefficient(ElementCoefficientType.DhYWave, 1, 3);
            // Default is accepted for DhYWave, unlike CwYWind.
            wrongType.ValueType = ElementCoefficientValueType.Default;

            var codes = ElementCoefficient.GetPlotValuesTypes(null, new[] { byValue, byShape }, ElementCoefficientType.AreaWave);
            // Each element is mapped to its value-type code: 1 for the value given, 3 for
            // FromShape.
            Assert.Equal(new Dictionary<int, double> { { 1, 1 }, { 2, 3 } }, codes);
            codes = ElementCoefficient.GetPlotValuesTypes(null, new[] { wrongType }, ElementCoefficientType.CwYWind);
            // No coefficient of the requested type exists, so the result is empty.
            Assert.Empty(codes);
        }
    }
}
