/*
 * Tests that ThicknessEntity collects the element ids of every plate property whose T1 matches its
 * own thickness. The IModel it queries is a RealProxy transparent proxy that serves plate
 * properties and element lists from in-memory data. The proxy answers only the two model calls the
 * entity makes, in the order it makes them: plate properties first, then elements for the matching
 * property ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Entities;
using Entity.Props;
using ModelInterface;
using ModelInterface.Property;
using Xunit;

namespace DALTEDOR.Tests.EntityTests
{
    public class ThicknessEntityTests
    {
        /// <summary>Answers the two model calls ThicknessEntity makes; any other call fails the test.</summary>
        private class PlateModel : RealProxy
        {
            /// <summary>
            /// Returned as-is for GetPlateProperties.
            /// </summary>
            private readonly List<IPlateProperty> _plates;
            /// <summary>
            /// Maps each property id to its element ids. An id missing here throws
            /// KeyNotFoundException inside Invoke.
            /// </summary>
            private readonly Dictionary<int, int[]> _elementsByProperty;

            public PlateModel(List<IPlateProperty> plates, Dictionary<int, int[]> elementsByProperty) : base(typeof(IModel))
            {
                _plates = plates;
                _elementsByProperty = elementsByProperty;
            }

            /// <summary>
            /// Dispatches on the method name. Elements are flattened in the order the property ids
            /// arrive, and a matching name whose first argument is not an int sequence falls
            /// through to the throw.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result;
                if (call.MethodName == nameof(IModel.GetPlateProperties)) result = _plates;
                else if (call.MethodName == nameof(IModel.GetElementsByProperty) && call.Args[0] is IEnumerable<int> ids)
                    result = (IList<int>)ids.SelectMany(id => _elementsByProperty[id]).ToList();
                else throw new System.NotSupportedException(call.MethodName);
                // A null out-argument array with a count of 0 returns just the result value to the
                // proxy's caller.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void ElementsFromModel_AreThoseOfEveryPlateOfThatThickness()
        {
            var plates = new List<IPlateProperty>
            {
                new FemPlate(1, "A", new FemPlateParameters { T1 = 0.01 }),
                new FemPlate(2, "B", new FemPlateParameters { T1 = 0.02 }),
                new FemPlate(3, "C", new FemPlateParameters { T1 = 0.01 })
            };
            // GetTransparentProxy yields an object typed as IModel, and every call on it runs
            // Invoke above.
            var model = (IModel)new PlateModel(plates, new Dictionary<int, int[]> { [1] = new[] { 10, 11 }, [2] = new[] { 20 }, [3] = new[] { 30 } }).GetTransparentProxy();

            var thickness = new ThicknessEntity(1, 0.01);

            // Plates 1 and 3 have T1 0.01, so their elements 10, 11 and 30 come back in property
            // order; plate 2 at 0.02 is skipped.
            Assert.Equal(new[] { 10, 11, 30 }, thickness.GetElementsIdsFromModel(model));
            // No plate has 0.03, so no ids are asked for and the result is empty.
            Assert.Empty(new ThicknessEntity(2, 0.03).GetElementsIdsFromModel(model));
        }
    }
}
