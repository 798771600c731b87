/*
 * Maps node or element ids of a model to their stored Index behind one abstract type, so callers
 * can handle either kind the same way. Every member tolerates a null model or collection: Ids
 * gives an empty array and Count gives 0. GetIndex gives -1 in that case and also for an unknown
 * id.
 */
using ModelInterface.Model;

namespace ModelInterface
{
    public abstract class EntityIndexSelector
    {
        protected IModel Model;

        public abstract int Count { get; }
        public abstract int[] Ids { get; }
        public abstract int GetIndex(int id);

        protected EntityIndexSelector(IModel model)
        {
            this.Model = model;
        }
    }

    public class NodeIndexSelector : EntityIndexSelector
    {
        public override int[] Ids => Model?.Nodes?.GetIds() ?? new int[0];

        public override int GetIndex(int id)
        {
            var node = Model?.Nodes?.GetById(id);
            if (node == null) return -1;

            return node.Index;
        }

        public override int Count => Model?.Nodes?.Count ?? 0;

        public NodeIndexSelector(IModel model) : base(model)
        {
        }
    }

    public class ElementIndexSelector : EntityIndexSelector
    {
        public override int[] Ids => Model?.Elements?.GetIds() ?? new int[0];

        public override int GetIndex(int id)
        {
            var node = Model?.Elements?.GetById(id);
            if (node == null) return -1;
            return node.Index;
        }

        public override int Count => Model?.Elements?.Count ?? 0;

        public ElementIndexSelector(IModel model) : base(model)
        {
        }
    }
}
