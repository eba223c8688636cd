// Stand-in for the Grammatica parser runtime (Grammatica.Runtime): production patterns and the
// recursive-descent parser over them. Each choice (an alternative, one more of a repeated or
// optional element) is made by looking ahead: the option whose match reaches furthest into the
// next LookAhead tokens is taken, the first one (or one more repeat) on a tie. The analyzer is
// called as the parse proceeds; synthetic productions are hidden and pass their children on.
using System;
using System.Collections.Generic;
using System.IO;

namespace Grammatica.Runtime
{
    public class ProductionPatternElement
    {
        internal ProductionPatternElement(bool isToken, int id, int min, int max)
        {
            IsToken = isToken;
            Id = id;
            MinCount = min;
            MaxCount = max;
        }

        public bool IsToken { get; }

        public int Id { get; }

        public int MinCount { get; }

        /// <summary>-1 for no upper limit.</summary>
        public int MaxCount { get; }
    }

    public class ProductionPatternAlternative
    {
        internal readonly List<ProductionPatternElement> Elements = new List<ProductionPatternElement>();

        public void AddToken(int id, int min, int max)
        {
            Elements.Add(new ProductionPatternElement(true, id, min, max));
        }

        public void AddProduction(int id, int min, int max)
        {
            Elements.Add(new ProductionPatternElement(false, id, min, max));
        }
    }

    public class ProductionPattern
    {
        internal readonly List<ProductionPatternAlternative> Alternatives = new List<ProductionPatternAlternative>();

        public ProductionPattern(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        public string Name { get; }

        public bool Synthetic { get; set; }

        public void AddAlternative(ProductionPatternAlternative alternative)
        {
            Alternatives.Add(alternative);
        }
    }

    public class RecursiveDescentParser
    {
        private const int LookAhead = 4;
        private const int MaxDepth = 200;

        private readonly Tokenizer tokenizer;
        private readonly Analyzer analyzer;
        private readonly Dictionary<int, ProductionPattern> patterns = new Dictionary<int, ProductionPattern>();
        private readonly List<Token> tokens = new List<Token>();
        private ProductionPattern start;
        private int position;
        private bool prepared;

        public RecursiveDescentParser(TextReader input, Analyzer analyzer)
        {
            tokenizer = NewTokenizer(input);
            this.analyzer = analyzer ?? new Analyzer();
        }

        public RecursiveDescentParser(Tokenizer tokenizer, Analyzer analyzer)
        {
            this.tokenizer = tokenizer;
            this.analyzer = analyzer ?? new Analyzer();
        }

        protected virtual Tokenizer NewTokenizer(TextReader input)
        {
            return new Tokenizer(input, false);
        }

        /// <summary>Adds a production pattern; the first one added is the start of the grammar.</summary>
        public void AddPattern(ProductionPattern pattern)
        {
            if (patterns.ContainsKey(pattern.Id))
                throw new InvalidOperationException("production pattern " + pattern.Name + " is already added");
            patterns.Add(pattern.Id, pattern);
            start ??= pattern;
        }

        /// <summary>Checks that the grammar is complete: every production named is added.</summary>
        public virtual void Prepare()
        {
            if (start == null)
                throw new InvalidOperationException("no production patterns added");
            foreach (ProductionPattern pattern in patterns.Values)
            {
                if (pattern.Alternatives.Count == 0)
                    throw new InvalidOperationException("production pattern " + pattern.Name + " has no alternative");
                foreach (ProductionPatternAlternative alternative in pattern.Alternatives)
                    foreach (ProductionPatternElement element in alternative.Elements)
                        if (!element.IsToken && !patterns.ContainsKey(element.Id))
                            throw new InvalidOperationException("production pattern " + pattern.Name + " refers to unknown production " + element.Id);
            }
            prepared = true;
        }

        /// <summary>Parses the whole input and returns the root of the tree the analyzer built.</summary>
        public Node Parse()
        {
            if (!prepared)
                Prepare();
            Node root = ParsePattern(start);
            if (TokenAt(position) != null)
                throw Unexpected(TokenAt(position));
            return root;
        }

        private Node ParsePattern(ProductionPattern pattern)
        {
            // When no alternative fits the whole look-ahead, one that fits the next token is taken,
            // so that the error shows where the input goes wrong.
            ProductionPatternAlternative alternative = pattern.Alternatives[0];
            if (pattern.Alternatives.Count > 1 && Choose(pattern, position + LookAhead, ref alternative) < 0 && Choose(pattern, position + 1, ref alternative) < 0)
                throw Unexpected(TokenAt(position));
            var node = new Production(pattern);
            if (!pattern.Synthetic)
                analyzer.Enter(node);
            for (int e = 0; e < alternative.Elements.Count; e++)
            {
                ProductionPatternElement element = alternative.Elements[e];
                for (int count = 0; element.MaxCount < 0 || count < element.MaxCount; count++)
                {
                    if (count >= element.MinCount)
                    {
                        var frame = new Frame(alternative, e, count, null);
                        int take = Take(frame, position, position + LookAhead, 0);
                        int skip = Run(new Frame(alternative, e + 1, 0, null), position, position + LookAhead, 0);
                        if (take < skip || (take < 0 && Take(frame, position, position + 1, 0) < 0))
                            break;
                    }
                    int before = position;
                    AddNode(node, element.IsToken ? ParseToken(element.Id) : ParsePattern(patterns[element.Id]));
                    if (position == before && count >= element.MinCount)
                        break;
                }
            }
            return pattern.Synthetic ? node : analyzer.Exit(node);
        }

        private int Choose(ProductionPattern pattern, int limit, ref ProductionPatternAlternative alternative)
        {
            int best = -1;
            foreach (ProductionPatternAlternative a in pattern.Alternatives)
            {
                int reach = Run(new Frame(a, 0, 0, null), position, limit, 0);
                if (reach > best)
                {
                    best = reach;
                    alternative = a;
                }
            }
            return best;
        }

        private Node ParseToken(int id)
        {
            Token token = TokenAt(position);
            if (token == null || token.Id != id)
                throw Unexpected(token);
            position++;
            analyzer.Enter(token);
            return analyzer.Exit(token);
        }

        private void AddNode(Production node, Node child)
        {
            if (child == null)
                return;
            if (node.IsHidden)
            {
                node.AddChild(child);
            }
            else if (child.IsHidden)
            {
                for (int i = 0; i < child.Count; i++)
                    AddNode(node, child[i]);
            }
            else
            {
                analyzer.Child(node, child);
            }
        }

        /// <summary>
        /// How far (a token index, at most limit) the elements left in the frames can match the
        /// input from pos; -1 if they cannot.
        /// </summary>
        private int Run(Frame frame, int pos, int limit, int depth)
        {
            if (frame == null || pos >= limit)
                return pos;
            if (++depth > MaxDepth)
                return -1;
            if (frame.Element == frame.Alternative.Elements.Count)
                return Run(frame.Next, pos, limit, depth);
            int best = Take(frame, pos, limit, depth);
            if (frame.Count >= frame.Alternative.Elements[frame.Element].MinCount)
                best = Math.Max(best, Run(new Frame(frame.Alternative, frame.Element + 1, 0, frame.Next), pos, limit, depth));
            return best;
        }

        /// <summary>As Run, taking one more of the frame's current element first.</summary>
        private int Take(Frame frame, int pos, int limit, int depth)
        {
            ProductionPatternElement element = frame.Alternative.Elements[frame.Element];
            if (element.MaxCount >= 0 && frame.Count >= element.MaxCount)
                return -1;
            var next = new Frame(frame.Alternative, frame.Element, frame.Count + 1, frame.Next);
            if (element.IsToken)
                return TokenAt(pos)?.Id == element.Id ? Run(next, pos + 1, limit, depth) : -1;
            int best = -1;
            foreach (ProductionPatternAlternative a in patterns[element.Id].Alternatives)
                best = Math.Max(best, Run(new Frame(a, 0, 0, next), pos, limit, depth));
            return best;
        }

        private Token TokenAt(int index)
        {
            while (tokens.Count <= index)
            {
                Token token = tokenizer.Next();
                if (token == null)
                    return null;
                tokens.Add(token);
            }
            return tokens[index];
        }

        private ParseException Unexpected(Token token)
        {
            if (token != null)
                return new ParseException("unexpected token \"" + token.Image + "\"", token.StartLine, token.StartColumn);
            Token last = tokens.Count > 0 ? tokens[tokens.Count - 1] : null;
            return new ParseException("unexpected end of file", last?.StartLine ?? 1, last?.StartColumn ?? 1);
        }

        /// <summary>A place in an alternative (element index, repeats taken) and what follows it.</summary>
        private sealed class Frame
        {
            public readonly ProductionPatternAlternative Alternative;
            public readonly int Element;
            public readonly int Count;
            public readonly Frame Next;

            public Frame(ProductionPatternAlternative alternative, int element, int count, Frame next)
            {
                Alternative = alternative;
                Element = element;
                Count = count;
                Next = next;
            }
        }
    }
}
