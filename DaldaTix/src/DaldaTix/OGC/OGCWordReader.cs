/*
 * Splits a text stream into tokens: runs of characters separated by whitespace, with a double
 * quote and each parenthesis returned as one-character tokens of their own. A separate reader
 * returns the contents of a quoted string. ReadWord reads characters into a reused buffer. When a
 * word ends on a quote or parenthesis, it stores that character in a field so the next call
 * returns it. PeekWord reads one token ahead and keeps it, with any stored character, for the next
 * ReadWord. The token last returned is kept as CurrentWord, and its uppercase form is computed on
 * demand and cached.
 */
using System;
using System.IO;
using System.Text;

namespace DaldaTix.OGC
{
    class OGCWordReader
    {
        private StreamReader rdr;
        private StringBuilder sb;
        /// <summary>
        /// When true, a comma separates words like whitespace does; when false, a comma inside a
        /// word is stored as a period, so "3,5" reads as "3.5".
        /// </summary>
        private bool onlyEnCul;
        private string currentWord;
        private string currentWordUpper;
        /// <summary>
        /// A quote or parenthesis that ended the previous word; the next ReadWord returns it before
        /// reading any more of the stream.
        /// </summary>
        private string special;
        /// <summary>
        /// Token read ahead by PeekWord, with peekSpecial holding the special that was pending
        /// after it; both are null when no peek is outstanding.
        /// </summary>
        private string peekWord;
        private string peekSpecial;

        private OGCWordReader()
        { }

        public OGCWordReader(StreamReader rdr, bool onlyEnCul)
        {
            this.onlyEnCul = onlyEnCul;
            this.rdr = rdr;
            this.sb = new StringBuilder(2048);
            CurrentWord = null;
        }

        /// <summary>
        /// Retrieves the base stream
        /// </summary>
        public Stream BaseStream
        {
            get
            {
                return rdr.BaseStream;
            }
        }

        /// <summary>
        /// End of the data
        /// </summary>
        public bool EndOfStream
        {
            get
            {
                return rdr.EndOfStream;
            }
        }

        /// <summary>
        /// Gets the current word
        /// </summary>
        public string CurrentWord {
            get
            {
                return currentWord;
            }
            set
            {
                currentWord = value;
                // Clears the cached uppercase form so that CurrentWordUpper recomputes it for the
                // new word.
                currentWordUpper = null;
            }
        }

        public string CurrentWordUpper
        {
            get
            {
                if (currentWord != null && currentWordUpper == null)
                {
                    // Computed once per word and cached until CurrentWord is set again; it stays
                    // null when there is no current word.
                    currentWordUpper = currentWord.ToUpper();
                }
                return currentWordUpper;
            }
        }

        /// <summary>
        /// read the next word from the data
        /// </summary>
        /// <returns>the word you read</returns>
        public string ReadWord()
        {
            if (peekWord != null) 
            {
                // A peek was performed, and we have to return that instead.
                CurrentWord = peekWord;
                // Restores the special left by the peeked read, so after PeekWord sees "abc(" the
                // "(" is still returned later.
                special = peekSpecial;
                peekWord = null;
                peekSpecial = null;
                return CurrentWord;
            }

            CurrentWord = null;

            if (special != null) 
            {
                CurrentWord = special;
                special = null;
                return CurrentWord;
            }

            sb.Clear();
   
            // Read to the first non-whitespace character
            int c = rdr.Read();

            // Read returns -1 at end of stream, so c > 0 stops the skip there; the codes are
            // space, tab, line feed, carriage return and, with onlyEnCul, comma.
            while (c > 0 && (c == 32 || c == 9 || c == 10 || c == 13 || (onlyEnCul && c == 44)))
                c = rdr.Read ();

            //	Read characters until end of
            // white space for not special characters
            if (c > 0)
            {
                // While we get a letter
                while (c > 0 && c != 32 && c != 9 && c != 10 && c != 13 &&
                    c != (int)'\"' && c != (int)'(' && c != (int)')' && (!onlyEnCul || c != 44))
                {
                    if (c == 44 /* Komma */)
                    {
                        sb.Append('.');
                    }
                    else
                    {
                        sb.Append((char)c);
                    }
                    c = rdr.Read();
                }

                switch (c)
                {
                    case 34: // Quotation mark
                    case 40: // Left parantes
                    case 41: // Right parantes
                        // The terminating character is kept for the next call; if no word came
                        // before it, as with input "(x", the character itself is returned now.
                        special = ((char)c).ToString();
                        if (sb.Length == 0)
                        {
                            currentWord = special;
                            special = null;
                            return currentWord;
                        }
                        break;
                }

                // A trailing period, including one converted from a comma, is dropped, so "end."
                // and "end," both yield "end".
                if (sb.Length > 0 && sb[sb.Length - 1] == '.')
                {
                    CurrentWord = sb.ToString(0, sb.Length - 1);
                }
                else
                {
                    CurrentWord = sb.ToString();
                }

                // A word that was only a period is empty after stripping, so reading moves on to
                // the next token.
                if (CurrentWord == "")
                {
                    return ReadWord();
                }
            }

            // Null here means the stream ended before any token.
            return CurrentWord;
        }

        /// <summary>
        /// Reads a double-quoted string after optional whitespace and returns its contents; two
        /// quotes in a row inside it stand for one, so "a""b" yields a"b. Throws
        /// InvalidOperationException when the first non-whitespace character is not a quote or the
        /// closing quote is missing, and returns null at end of stream.
        /// </summary>
        public string ReadText()
        {
            CurrentWord = null;
            sb.Clear();

            // Read to the first non-whitespace character
            int c = rdr.Read();
            while (c > 0 && (c == 32 || c == 9 || c == 10 || c == 13))
                c = rdr.Read();

            if (c > 0)
            {
                if (c != 34)
                {
                    throw new System.InvalidOperationException("Expected \"");
                }
                else
                {
                    c = rdr.Read();
                    
                    // While we get a letter
                    while (c > 0 && (c != 34 || rdr.Peek() == 34))
                    {
                        // The loop only goes on past a quote when another quote follows it, so
                        // this skips the first quote of the pair.
                        if (c == 34 /* Quotation mark*/)
                        {
                            c = rdr.Read();
                        }

                        sb.Append((char)c);
                        c = rdr.Read();
                    }

                    if (c != 34)
                    {
                        throw new System.InvalidOperationException("Expected \"");
                    }

                    CurrentWord = sb.ToString();
                }
            }

            return CurrentWord;
        }

        /// <summary>
        /// Look what the next word is going to be...but do not read it yet.
        /// </summary>
        /// <returns>The next word, but do not actually read it yet.</returns>
        public string PeekWord()
        {
            if (peekWord != null)
                return peekWord;

            // A pending special is already the next token, so it is returned without reading.
            if (special != null)
                return special;

            // ReadWord overwrites CurrentWord and special, so CurrentWord is saved and restored
            // and the special is moved aside, leaving the visible state as it was before the peek.
            string word = this.CurrentWord;

            peekWord = ReadWord();
            peekSpecial = special;
            CurrentWord = word;
            special = null;

            return peekWord;
        }
    }
}
