// Stand-in for the Grammatica parser runtime (Grammatica.Runtime): the parse tree (Node, Token,
// Production), the Analyzer whose callbacks a parse calls, and ParseException.
using System;
using System.Collections.Generic;

namespace Grammatica.Runtime
{
    /// <summary>A node of the parse tree: a token or a production.</summary>
    public abstract class Node
    {
        public abstract int Id { get; }

        public abstract string Name { get; }

        public Node Parent { get; internal set; }

        public virtual int Count => 0;

        public virtual Node this[int index] => throw new ArgumentOutOfRangeException(nameof(index));

        /// <summary>Hidden nodes (synthetic productions) hand their children to their parent.</summary>
        internal virtual bool IsHidden => false;

        public override string ToString() => Name + "(" + Id + ")";
    }

    /// <summary>A token read by the tokenizer.</summary>
    public class Token : Node
    {
        private readonly TokenPattern pattern;

        public Token(TokenPattern pattern, string image, int line, int column)
        {
            this.pattern = pattern;
            Image = image;
            StartLine = line;
            StartColumn = column;
        }

        public override int Id => pattern.Id;

        public override string Name => pattern.Name;

        public string Image { get; }

        public int StartLine { get; }

        public int StartColumn { get; }

        public override string ToString() => base.ToString() + ": \"" + Image + "\", line: " + StartLine + ", col: " + StartColumn;
    }

    /// <summary>A production node; its children are added by the analyzer.</summary>
    public class Production : Node
    {
        private readonly List<Node> children = new List<Node>();

        public Production(ProductionPattern pattern)
        {
            Pattern = pattern;
        }

        public ProductionPattern Pattern { get; }

        public override int Id => Pattern.Id;

        public override string Name => Pattern.Name;

        public override int Count => children.Count;

        public override Node this[int index] => children[index];

        internal override bool IsHidden => Pattern.Synthetic;

        public void AddChild(Node child)
        {
            if (child == null)
                return;
            child.Parent = this;
            children.Add(child);
        }
    }

    /// <summary>
    /// Called as a parse proceeds: Enter before a node's children are parsed, Exit after them (a
    /// null result drops the node), Child to add each finished child to its parent.
    /// </summary>
    public class Analyzer
    {
        public virtual void Enter(Node node)
        {
        }

        public virtual Node Exit(Node node)
        {
            return node;
        }

        public virtual void Child(Production node, Node child)
        {
            node.AddChild(child);
        }
    }

    /// <summary>A tokenizing or parsing error at a line and column of the input.</summary>
    public class ParseException : Exception
    {
        public ParseException(string message, int line, int column)
            : base(message + ", on line: " + line + " column: " + column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }
    }
}
