// Stand-in for the GeneXus language parser of the GeneXus SDK (Artech.Architecture.Language.Parser): reads a procedure's statements (calls, method calls, blocks) with their lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Language.Parser.Objects;

namespace Artech.Architecture.Language.Parser
{
    /// <summary>What is parsed: the part the source belongs to.</summary>
    public class ParserInfo
    {
        public ParserInfo(KBObjectPart part)
        {
            Part = part;
        }

        public KBObjectPart Part { get; }
    }

    public interface IParserEngine
    {
    }

    public interface IParserEngine2 : IParserEngine
    {
        bool Validate(ParserInfo info, string source);
        IParserObjectBase Structure { get; }
    }

    /// <summary>
    /// Parses statements one per line: <c>Name(args)</c> is a call; <c>Obj.Method(args)</c> and <c>&amp;v = Obj.Method(args)</c>
    /// are assignments whose expression is the method; For/If/Do/Sub ... End* are blocks. Comments are skipped.
    /// </summary>
    public class ParserEngine : IParserEngine2
    {
        private static readonly Regex BlockStart = new Regex(@"^(for|if|do\s+while|do\s+case|sub|while)\b", RegexOptions.IgnoreCase);
        private static readonly Regex BlockEnd = new Regex(@"^(endfor|endif|enddo|endcase|endsub|endwhile)\b", RegexOptions.IgnoreCase);
        private static readonly Regex Assignment = new Regex(@"^(?<target>&[\w.]+)\s*=\s*(?<expr>.+)$");
        private static readonly Regex Call = new Regex(@"^(?<name>[\w.&]+)\s*\((?<args>.*)\)\s*;?$");

        public IParserObjectBase Structure { get; private set; }

        public bool Validate(ParserInfo info, string source)
        {
            Stack<ParserBlock> blocks = new Stack<ParserBlock>();
            ParserCollection root = new ParserCollection();
            ParserCollection current = root;
            string[] lines = StripComments(source ?? string.Empty).Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string raw = lines[i].TrimEnd('\r');
                string text = raw.Trim();
                if (text.Length == 0)
                    continue;
                int row = i + 1;
                int column = raw.Length - raw.TrimStart().Length + 1;
                if (BlockEnd.IsMatch(text))
                {
                    if (blocks.Count > 0)
                    {
                        blocks.Pop();
                        current = blocks.Count > 0 ? blocks.Peek().Body : root;
                    }
                    continue;
                }
                if (BlockStart.IsMatch(text))
                {
                    ParserBlock block = new ParserBlock(text, row, column);
                    current.Add(block);
                    blocks.Push(block);
                    current = block.Body;
                    continue;
                }
                current.Add(ParseStatement(text, row, column));
            }
            Structure = root;
            return true;
        }

        private static IParserObjectBase ParseStatement(string text, int row, int column)
        {
            Match assignment = Assignment.Match(text);
            if (assignment.Success)
                return new ParserAssignment(text, row, column, ParseExpression(assignment.Groups["expr"].Value.Trim(), row, column));
            Match call = Call.Match(text);
            if (call.Success && call.Groups["name"].Value.Contains('.'))
                return new ParserAssignment(text, row, column, ParseExpression(text, row, column));
            if (call.Success)
                return new ParserCall(text, row, column, call.Groups["name"].Value, ParseArguments(call.Groups["args"].Value, row, column));
            return new ParserObject(text, row, column);
        }

        private static IParserObjectBase ParseExpression(string text, int row, int column)
        {
            text = text.TrimEnd(';').Trim();
            Match call = Call.Match(text);
            if (!call.Success)
                return text.StartsWith("\"") || text.StartsWith("'") || double.TryParse(text, out _) ? new ParserConstant(text, row, column) : new ParserObject(text, row, column);
            string name = call.Groups["name"].Value;
            ParserObjectBaseCollection args = ParseArguments(call.Groups["args"].Value, row, column);
            int dot = name.LastIndexOf('.');
            if (dot < 0)
                return new ParserCall(text, row, column, name, args);
            return new ParserPEM(text, row, column, name.Substring(0, dot), new ParserFunction(text, row, column, name.Substring(dot + 1), args));
        }

        private static ParserObjectBaseCollection ParseArguments(string args, int row, int column)
        {
            ParserObjectBaseCollection result = new ParserObjectBaseCollection();
            foreach (string arg in SplitTopLevel(args))
            {
                if (arg.Trim().Length > 0)
                    result.Add(ParseExpression(arg.Trim(), row, column));
            }
            return result;
        }

        private static IEnumerable<string> SplitTopLevel(string text)
        {
            int depth = 0, start = 0;
            char quote = '\0';
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '"' || c == '\'')
                    quote = c;
                else if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
                else if (c == ',' && depth == 0)
                {
                    yield return text.Substring(start, i - start);
                    start = i + 1;
                }
            }
            yield return text.Substring(start);
        }

        /// <summary>Blanks comments (// to the end of the line, /* ... */) keeping the lines where they are.</summary>
        private static string StripComments(string source)
        {
            char[] chars = source.ToCharArray();
            char quote = '\0';
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (quote != '\0')
                {
                    if (c == quote || c == '\n')
                        quote = '\0';
                    continue;
                }
                if (c == '"' || c == '\'')
                    quote = c;
                else if (c == '/' && i + 1 < chars.Length && chars[i + 1] == '/')
                {
                    while (i < chars.Length && chars[i] != '\n')
                        chars[i++] = ' ';
                }
                else if (c == '/' && i + 1 < chars.Length && chars[i + 1] == '*')
                {
                    while (i < chars.Length && !(chars[i] == '*' && i + 1 < chars.Length && chars[i + 1] == '/'))
                    {
                        if (chars[i] != '\n')
                            chars[i] = ' ';
                        i++;
                    }
                    if (i < chars.Length)
                        chars[i] = chars[i + 1] = ' ';
                }
            }
            return new string(chars);
        }

        private class ParserObject : IParserObjectBase
        {
            public ParserObject(string text, int row, int column)
            {
                Data = text;
                Row = row;
                CharPosition = column;
            }

            public object Data { get; }
            public int Row { get; }
            public int CharPosition { get; }
            public override string ToString() => Data.ToString();
        }

        private class ParserConstant : ParserObject, IParserConstant
        {
            public ParserConstant(string text, int row, int column) : base(text, row, column) { }
            public string Text => Data.ToString();
        }

        private class ParserCall : ParserObject, IParserObjectCall
        {
            public ParserCall(string text, int row, int column, string name, IParserObjectBaseCollection parameters) : base(text, row, column)
            {
                Name = name;
                Parameters = parameters;
            }

            public object Name { get; }
            public IParserObjectBaseCollection Parameters { get; }
        }

        private class ParserFunction : ParserObject, IParserFunction
        {
            public ParserFunction(string text, int row, int column, string name, IParserObjectBaseCollection parameters) : base(text, row, column)
            {
                Name = name;
                Parameters = parameters;
            }

            public object Name { get; }
            public IParserObjectBaseCollection Parameters { get; }
        }

        private class ParserPEM : ParserObject, IParserObjectPEM
        {
            public ParserPEM(string text, int row, int column, string target, IParserObjectBase member) : base(text, row, column)
            {
                Target = target;
                PEMExpression = member;
            }

            public string Target { get; }
            public IParserObjectBase PEMExpression { get; }
        }

        private class ParserAssignment : ParserObject, IParserAssignment
        {
            public ParserAssignment(string text, int row, int column, IParserObjectBase expression) : base(text, row, column)
            {
                Expression = expression;
            }

            public IParserObjectBase Expression { get; }

            /// <summary>An assignment reads as its expression ("GXtest.AssertX(...)" for a method-call statement).</summary>
            public override string ToString() => Expression.ToString();
        }

        private class ParserBlock : ParserObject, IParserCommandBlock
        {
            public ParserBlock(string text, int row, int column) : base(text, row, column) { }
            public ParserCollection Body { get; } = new ParserCollection();
            IParserObjectBaseCollection IParserCommandBlock.Body => Body;
        }

        private class ParserCollection : ParserObjectBaseCollection, IParserObjectBase
        {
            public object Data => string.Empty;
            public int Row => 0;
            public int CharPosition => 0;
        }
    }
}

namespace Artech.Architecture.Language.Parser.Objects
{
    public interface IParserObjectBase
    {
        object Data { get; }
        int Row { get; }
        int CharPosition { get; }
    }

    public interface IParserObjectBaseCollection : IEnumerable<IParserObjectBase>
    {
    }

    public class ParserObjectBaseCollection : IParserObjectBaseCollection
    {
        private readonly List<IParserObjectBase> items = new List<IParserObjectBase>();

        public void Add(IParserObjectBase item) => items.Add(item);
        public IEnumerator<IParserObjectBase> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IParserConstant : IParserObjectBase
    {
        string Text { get; }
    }

    public interface IParserListItem : IParserObjectBase
    {
        object Content { get; }
    }

    public interface IParserObjectCall : IParserObjectBase
    {
        object Name { get; }
        IParserObjectBaseCollection Parameters { get; }
    }

    public interface IParserFunction : IParserObjectBase
    {
        object Name { get; }
        IParserObjectBaseCollection Parameters { get; }
    }

    public interface IParserObjectPEM : IParserObjectBase
    {
        IParserObjectBase PEMExpression { get; }
    }

    public interface IParserAssignment : IParserObjectBase
    {
        IParserObjectBase Expression { get; }
    }

    public interface IParserCommandBlock : IParserObjectBase
    {
        IParserObjectBaseCollection Body { get; }
    }
}

namespace Artech.Genexus.Common.Services
{
    /// <summary>The GeneXus language services: parser engines.</summary>
    public class LanguageService
    {
        public Artech.Architecture.Language.Parser.IParserEngine CreateEngine() => new Artech.Architecture.Language.Parser.ParserEngine();
    }
}
