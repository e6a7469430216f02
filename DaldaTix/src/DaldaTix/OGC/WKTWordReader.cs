/*
 * Splits WKT-style text from a TextReader into tokens, one per call. A token is either a run of
 * characters between whitespace or one of '"', '(', ')' and ','. When a delimiter ends a word, it
 * is held in SpecSymbol and returned by the next read, so tokens still come out in input order.
 * The constructor flag picks the reading routine; with it off, a comma directly followed by a
 * digit is read as a decimal point. Every read stores its token in Word, and ReadWordNoEmpty turns
 * the word EMPTY into a "(" then ")" pair.
 */
namespace DaldaTix.OGC {
  using DaldaTix.OGC;
  using System;
  using System.IO;
  using System.Text;

  internal class WKTWordReader {
    
    private readonly TextReader rdr;

    /// <summary>
    /// Setting Word clears the cached uppercase form, so WordUpper is recomputed for the new token.
    /// </summary>
    public string Word {
      get {
        return _word;        
      }

      set {
        _word = value;
        _wordUpper = null;
      }
    }

    /// <summary>
    /// Delimiter waiting to be returned as the next token, or -1 when none is pending.
    /// </summary>
    public int SpecSymbol { get; set; }

    /// <summary>
    /// Character already read past a comma by ReadWordInv; the next call uses it before reading the
    /// stream again. It is -1 when none is held.
    /// </summary>
    public int PeekedChar { get; set; }

    public string WordUpper {
      get {
        if (_wordUpper == null) {
          _wordUpper = Word.ToUpper();
        }
        return _wordUpper;
      }
    }

    private WKTWordReader() {
      SpecSymbol = -1;
      PeekedChar = -1;
      _bEmpty = false;
    }

    /// <summary>
    /// When onlyEnCul is true, ReadWordEng is used; when it is false, ReadWordInv also accepts
    /// commas as decimal separators.
    /// </summary>
    public WKTWordReader(TextReader rdr, bool onlyEnCul) : this() {
      this.rdr = rdr;
      this.sb = new StringBuilder(2048);
      this.onlyEnCul = onlyEnCul;
    }


    public string CurrentWord => Word;

    public string CurrentWordUpper => WordUpper;

    /// <summary>
    /// Returns null once the reader yields no more characters or yields a zero character.
    /// </summary>
    public string ReadWord() {
      if (_bEmpty) {
        _bEmpty = false;
        Word = ")";
        return ")";
      }

      Word = onlyEnCul ? ReadWordEng() : ReadWordInv();
      return Word;
    }

    /// <summary>
    /// "EMPTY", in any letter case, yields "(" now and sets _bEmpty, so the next call yields ")"
    /// without reading input.
    /// </summary>
    public string ReadWordNoEmpty() {
      if (_bEmpty) {
        _bEmpty = false;
        Word = ")";
        return ")";
      }

      string word = onlyEnCul ? ReadWordEng() : ReadWordInv();

      if ("EMPTY".Equals(word, StringComparison.OrdinalIgnoreCase)) {
        _bEmpty = true;
        Word = "(";
        return "(";
      } else {
        Word = word;
        return Word;
      }
    }

    private string ReadWordEng() {
      int ch;

      // A delimiter held back by the previous call is returned first.
      if (SpecSymbol != -1) {
        Word = ((char) SpecSymbol).ToString();
        SpecSymbol = -1;
        return Word;
      }

      // skip whitespaces
      do {
        ch = rdr.Read();

      } while ((ch > 0) && 
               ((ch == ' ') ||
               (ch == '\t') ||
               (ch == '\r') ||
               (ch == '\n')));

      sb.Clear();

      // read up to number
      while ((ch > 0) &&
             (ch != ' ') &&
             (ch != '\t') &&
             (ch != '\r') &&
             (ch != '\n') &&
             (ch != '"') &&
             (ch != '(') &&
             (ch != ')') &&
             (ch != ',')) {

        sb.Append((char)ch);
        ch = rdr.Read();
      }

      // A delimiter with no word before it becomes its own token; after a word it is deferred. For
      // example, "POINT(" returns "POINT" with '(' pending.
      switch (ch) {
        case '"':
        case '(':
        case ')':
        case ',':
          if (sb.Length == 0) {
            sb.Append((char)ch);
          } else {
            SpecSymbol = ch;
          }
          break;
      }

      if (sb.Length > 0) {
        return sb.ToString();
      } else {
        return null;
      }
    }

    private string ReadWordInv() {
      int ch, nextCh;
      bool bCont;

      if (SpecSymbol != -1) {
        Word = ((char) SpecSymbol).ToString();
        SpecSymbol = -1;
        return Word;
      }

      // skip whitespaces
      if (PeekedChar != -1) {
        ch = PeekedChar;
        PeekedChar = -1;
      } else {
        ch = rdr.Read();
      }

      while ((ch > 0) &&
             ((ch == ' ') ||
             (ch == '\t') ||
             (ch == '\r') ||
             (ch == '\n'))) {

        ch = rdr.Read();
      }

      sb.Clear();

      do {
        // read up to number
        while ((ch > 0) &&
               (ch != ' ') &&
               (ch != '\t') &&
               (ch != '\r') &&
               (ch != '\n') &&
               (ch != '"') &&
               (ch != '(') &&
               (ch != ')') &&
               (ch != ',')) {

          sb.Append((char)ch);
          ch = rdr.Read();
        }

        bCont = false;
        // A comma followed by a digit joins the number as a decimal point, so "3,5" becomes "3.5".
        // Otherwise the extra character goes to PeekedChar and the comma is treated as a
        // delimiter.
        if (ch == ',') {
          nextCh = rdr.Read();
          if ((nextCh >= '0') && (nextCh <= '9')) {
            sb.Append('.');
            ch = nextCh;
            bCont = true;
          } else {
            PeekedChar = nextCh;
          }
        }

      } while (bCont);

      switch (ch) {
        case '"':
        case '(':
        case ')':
        case ',':
          if (sb.Length == 0) {
            sb.Append((char)ch);
          } else {
            SpecSymbol = ch;
          }
          break;
      }

      if (sb.Length > 0) {
        return sb.ToString();
      } else {
        return null;
      }
    }

    private readonly bool onlyEnCul;
    private readonly StringBuilder sb;
    private bool _bEmpty;
    private string _word;
    private string _wordUpper;
  }
}
