/*
 * Splits text read from a TextReader into tokens. It can skip a header up to the line that starts
 * with DATA, it returns whitespace-separated words with the double quote as a token of its own,
 * and it reads quoted strings with doubled quotes unescaped. All reads share one StringBuilder and
 * the bQuote flag, which carries a quote consumed at the end of one word over to the next ReadWord
 * or ReadText call.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace DaldaTix.Mif
{
    internal class MifWordReader
    {
        private TextReader rdr;
        private StringBuilder sb;
        private string currentWord = null;
        private string currentWordUpper = null;
        /// <summary>
        /// Set when a word ended at a double quote: that quote was already consumed from rdr, so
        /// the next read delivers it instead of losing it.
        /// </summary>
        private bool bQuote = false;

        private MifWordReader()
        {
        }

        public MifWordReader(TextReader rdr, bool skipHeader)
        {
            this.rdr = rdr;
            this.sb = new StringBuilder(2048);
            this.CurrentWord = null;

            if (skipHeader)
                this.ReadHeader();
        }

        /// <summary>
        /// Setting a new word drops the cached upper-case copy, so CurrentWordUpper never returns
        /// the previous word's text.
        /// </summary>
        public string CurrentWord
        {
            get
            { return this.currentWord; }
            set
            {
                this.currentWord = value;
                this.currentWordUpper = null;
            }
        }

        /// <summary>
        /// Upper-cases on first access and caches the result; ToUpper uses the current culture, and
        /// the result is null while there is no current word.
        /// </summary>
        public string CurrentWordUpper
        {
            get
            {
                if ((currentWord != null) && (currentWordUpper == null))
                    currentWordUpper = currentWord.ToUpper();

                return this.currentWordUpper;
            }
        }

        /// <summary>
        /// Consumes input through the end of the first line whose non-blank text is DATA, in any
        /// letter case. step tracks progress: 1 after a line break, then 2 to 4 after D, A and T,
        /// and 5 after the final A. Spaces and tabs leave step unchanged, and any other character
        /// resets it to 0. Because step starts at 0, DATA on the very first line is not recognised.
        /// Everything read is collected in sb, and the constructor ignores the returned text.
        /// </summary>
        private string ReadHeader()
        {
            int c;
            int step = 0;

            c = this.rdr.Read();

            if (c <= 0)
                return null;

            for (; c > 0; )
            {
                switch (c)
                {
                    case 32:
                    case 9:
                        break;

                    case 10:
                    case 13:
                        // A line break right after DATA ends the header; that break is consumed
                        // but not appended.
                        if (step == 5)
                            return this.sb.ToString();

                        step = 1;
                        break;

                    case 'D':
                    case 'd':
                        if (step == 1)
                            step = 2;
                        else
                            step = 0;

                        break;

                    case 'A':
                    case 'a':
                        if (step == 2)
                            step = 3;
                        else
                            if (step == 4)
                                step = 5;
                            else
                                step = 0;

                        break;

                    case 'T':
                    case 't':
                        if (step == 3)
                            step = 4;
                        else
                            step = 0;

                        break;

                    default:
                        step = 0;
                        break;
                }

                this.sb.Append((char)c);
                c = this.rdr.Read();
            }

            // Input that ends straight after DATA also counts as a found header.
            if (step == 5)
                return this.sb.ToString();

            return null;
        }

        /// <summary>
        /// Returns the next run of characters up to whitespace or a double quote, or null at the
        /// end of input. A quote is always its own token: a leading quote is returned at once, and
        /// a quote that ends a word is kept in bQuote and returned by the next call. So abc"def
        /// yields abc, then the quote, then def.
        /// </summary>
        public string ReadWord()
        {
            int c;

            this.CurrentWord = null;

            if (this.bQuote)
            {
                this.bQuote = false;
                this.CurrentWord = "\"";
                return this.CurrentWord;
            }

            this.sb.Clear();

            // Read returns -1 at the end of input; a 0 character stops these loops the same way.
            for (c = this.rdr.Read(); c > 0 && (c == 32 || c == 9 || c == 10 || c == 13); c = this.rdr.Read())
            {
                // skip whitespaces
            }

            if (c <= 0)
                return null;

            if (c == 34)
            {
                this.CurrentWord = "\"";
                return this.CurrentWord;
            }

            for (; c > 0 && c != 32 && c != 9 && c != 10 && c != 13 && c != 34; c = this.rdr.Read())
            {
                this.sb.Append((char)c);
            }

            if (c == 34)
                this.bQuote = true;

            this.CurrentWord = this.sb.ToString();
            return this.CurrentWord;
        }

        /// <summary>
        /// Reads a quoted string and returns its content with each doubled quote collapsed to one,
        /// so "a""b" gives a"b. A quote left pending by ReadWord serves as the opening quote;
        /// otherwise leading whitespace is skipped first. Returns null at the end of input, and
        /// throws InvalidOperationException when the next token is not a quote or the string never
        /// closes.
        /// </summary>
        public string ReadText()
        {
            int c;

            this.CurrentWord = null;

            this.sb.Clear();

            if (this.bQuote)
            {
                this.bQuote = false;
                c = 34;
            }
            else
            for (c = this.rdr.Read(); c > 0 && (c == 32 || c == 9 || c == 10 || c == 13); c = this.rdr.Read())
            {
                // skip whitespaces
            }

            if (c <= 0)
                return null;

            if (c != 34)
                throw new InvalidOperationException("Expected \"");

            // A quote followed by another quote does not end the loop: the body reads the second
            // quote and appends a single one, so only a lone quote ends the text.
            for (c = this.rdr.Read(); c > 0 && (c != 34 || this.rdr.Peek() == 34); c = this.rdr.Read())
            {
                if (c == 34)
                    c = this.rdr.Read();

                this.sb.Append((char)c);
            }

            if (c != 34)
                throw new InvalidOperationException("Expected \"");

            this.CurrentWord = this.sb.ToString();

            return this.CurrentWord;
        }
    }
}
