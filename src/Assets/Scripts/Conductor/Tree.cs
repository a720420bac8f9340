using System.Collections.Generic;

namespace syvelin.Eden
{
    // A node of the scene graph: its parent and its children in order.
    public class Tree
    {
        public Tree parent = null;
        public List<Tree> children = new List<Tree>();

        public void SetParent(Tree parent)
        {
            this.parent = parent;
        }

        public void AddChild(Tree child)
        {
            children.Add(child);
            child.parent = this;
        }

        public void RemoveAllChildren()
        {
            foreach (Tree child in children)
                child.parent = null;
            children.Clear();
        }
    }
}
