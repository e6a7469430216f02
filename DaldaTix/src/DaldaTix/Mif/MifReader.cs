/*
 * Parses MIF object text into MiObjBase instances, one object for each step of enumeration.
 * MifReader holds a single MifWordReader whose current word is the keyword of the next object.
 * Each GetMi* method reads that object's numbers with ReadWord. ReadStyle then gathers the
 * following words, up to the next object keyword, and hands them to MiStyleMifStringParser.
 * Because this word position carries over from one object to the next, enumeration is single-pass.
 * MifObjParser runs the same path on a bare string and requires exactly one object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DaldaTix.MifGeo;
using DaldaTix.Data;
using DaldaTix.MifStyle;

namespace DaldaTix.Mif {
  /// <summary>
  /// Object type codes 1 to 12; the reader below dispatches on keywords and does not use these
  /// codes.
  /// </summary>
  internal class MapBasic {
    public const int OBJ_TYPE_ARC = 1;
    public const int OBJ_TYPE_ELLIPSE = 2;
    public const int OBJ_TYPE_LINE = 3;
    public const int OBJ_TYPE_PLINE = 4;
    public const int OBJ_TYPE_POINT = 5;
    public const int OBJ_TYPE_FRAME = 6;
    public const int OBJ_TYPE_REGION = 7;
    public const int OBJ_TYPE_RECT = 8;
    public const int OBJ_TYPE_ROUNDRECT = 9;
    public const int OBJ_TYPE_TEXT = 10;
    public const int OBJ_TYPE_MPOINT = 11; //MID
    public const int OBJ_TYPE_COLLECTION = 12; //MID
  }

  /// <summary>
  /// Парсер для строки формата MIF, который описывает объект
  /// </summary>
  internal class MifObjParser {
    /// <summary>
    /// The foreach parses the whole string, so text after the first object is still read. A second
    /// object or no object at all throws FormatException, and the finally disposes the StringReader
    /// in both cases.
    /// </summary>
    static public MiObjBase Parse(string str) {
      StringReader sr = new StringReader(str);
      try {
        MiObjBase result = null;
        // Passes false for skipHeader, unlike the public one-argument constructor, which passes
        // true.
        MifReader mr = new MifReader(sr, false);
        foreach(MiObjBase obj in mr) {
          if(result == null)
            result = obj;
          else //результат не может быть коллекций из нескольких объектов
            throw new FormatException("Invalid Format");
        }
        if(result == null) //результат не может быть пустым
          throw new FormatException("Invalid Format");
        return result;
      } finally {
        sr.Dispose();
      }
    }
  }

  public class MifReader : IEnumerable<MiObjBase> {
    MifWordReader mwr;
    private MifReader() { }
    public MifReader(TextReader rdr)
      : this(rdr, true) { }
    public MifReader(TextReader rdr, bool skipHeader) {
      mwr = new MifWordReader(rdr, skipHeader);
      // Reads the first word up front so CurrentWord already holds the first object keyword when
      // enumeration begins.
      mwr.ReadWord();
    }

    /// <summary>
    /// Parses lazily, one object per MoveNext, until GetMiGeoObject returns null. The position is
    /// kept in mwr, so a second enumeration resumes where the first stopped instead of restarting.
    /// </summary>
    public IEnumerator<MiObjBase> GetEnumerator() {
      MiObjBase so;
      while((so = GetMiGeoObject()) != null)
        yield return so;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return this.GetEnumerator();
    }
    private MiObjBase GetMiGeoObject() {
      // A null current word means the input is used up, which ends enumeration.
      if(mwr == null || mwr.CurrentWord == null)
        return null;
      switch(mwr.CurrentWordUpper) {
      case "POINT":
        return GetMiPoint();
      case "LINE":
        return GetMiLine();
      case "PLINE":
        return GetMiPline();
      case "REGION":
        return GetMiRegion();
      case "ARC":
        return GetMiArc();
      case "TEXT":
        return GetMiText();
      case "RECT":
        return GetMiRect();
      case "ROUNDRECT":
        return GetMiRoundRect();
      case "ELLIPSE":
        return GetMiEllipse();
      case "MULTIPOINT":
        return GetMiMultipoint();
      case "COLLECTION":
        return GetMiCollection();
      // ReadStyle stops only at the keywords in this switch, so a word reaches this case only when
      // no earlier ReadStyle absorbed it, such as an unknown first word.
      default:
        throw new InvalidOperationException(string.Format("Invalid term \"{0}\"", mwr.CurrentWord));
      }
    }
    /// <summary>
    /// Joins the words that follow an object's numbers into one style string and leaves mwr on the
    /// next object keyword, or at the end of input, for GetMiGeoObject. Words are separated by
    /// single spaces. Example: the words Pen ( 1 , 2 ) give "Pen ( 1 , 2 )".
    /// </summary>
    private StringBuilder ReadStyle() {

      StringBuilder sb = new StringBuilder(255);
      // At the end of input the style is empty, and the caller then builds the object with a null
      // style.
      if(mwr.ReadWord() == null) return sb;
      string word = mwr.CurrentWordUpper;
      string previous = null;
      bool inQuote = false;
      bool openQuote = false;
      // Inside quotes no keyword ends the style. LINE directly after LABEL is kept as style text,
      // because it does not start a new line object.
      while(inQuote
          || (word != "POINT"
          && (word != "LINE" || previous == "LABEL")
          && word != "PLINE"
          && word != "REGION"
          && word != "ARC"
          && word != "TEXT"
          && word != "RECT"
          && word != "ROUNDRECT"
          && word != "ELLIPSE"
          && word != "MULTIPOINT"
          && word != "COLLECTION")) {
        // No space is put before or after a quote character. Example: the words Font ( " Times New
        // Roman " give Font ("Times New Roman".
        if(mwr.CurrentWord == "\"") { //открываем/закрываем кавычку
          inQuote = !inQuote; //флаг что следующий пробел должен быть добавлен, зато за ним кавычка - не должна
          openQuote = true; //флаг что пробел уже добавлен _перед_ открывающей кавычкой
        } else if(openQuote)
          openQuote = false;
        else if(sb.Length > 0)
          sb.Append(' ');
        sb.Append(mwr.CurrentWord);
        if(mwr.ReadWord() == null) return sb;
        // previous holds the prior upper-cased word and is used only for the LABEL LINE exception.
        previous = word;
        word = mwr.CurrentWordUpper;
      }
      return sb;
    }

    /// <summary>
    /// Counts are parsed with Utils.EnFormatInfo. A negative count throws FormatException, while
    /// zero is accepted and yields an empty list.
    /// </summary>
    private static int ParseCount(string word) {
      int count = int.Parse(word, Utils.EnFormatInfo);
      if(count < 0)
        throw new FormatException("Invalid Format");
      return count;
    }

    /// <summary>
    /// Reads count x,y pairs with two ReadWord calls per point, x first. If the input ends early,
    /// ReadWord returns null and double.Parse throws ArgumentNullException.
    /// </summary>
    private List<KPointXY> ReadPointList(int count) {
      List<KPointXY> points = new List<KPointXY>();
      for(int j = 0; j < count; j++)
        points.Add(new KPointXY(double.Parse(mwr.ReadWord(), Utils.EnFormatInfo), double.Parse(mwr.ReadWord(), Utils.EnFormatInfo)));
      return points;
    }

    private KPointList<KPointXY> ReadPoints(int count) {
      List<KPointXY> points = ReadPointList(count);
      KPointList<KPointXY> result = new KPointList<KPointXY>(points.Count);
      foreach(KPointXY pt in points)
        result.Add(pt);
      return result;
    }

    /// <summary>
    /// Each GetMi* method starts with CurrentWord on its keyword and reads its numbers in the order
    /// the geometry constructor takes them. An empty style gives a null style; otherwise the parsed
    /// style is cast to the type that object expects.
    /// </summary>
    private MiObjPoint GetMiPoint() {
      MiGeoPoint geo = new MiGeoPoint(double.Parse(mwr.ReadWord(), Utils.EnFormatInfo), double.Parse(mwr.ReadWord(), Utils.EnFormatInfo));
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjPoint(geo, null);
      return new MiObjPoint(geo, (MiObjStylePoint)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Point, sb.ToString()));
    }

    private MiObjLine GetMiLine() {
      MiGeoLine geo = new MiGeoLine(
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo)
          );
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjLine(geo, null);
      return new MiObjLine(geo, (MiObjStyleLine)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Line, sb.ToString()));
    }

    /// <summary>
    /// The word after PLINE is either MULTIPLE followed by a section count, or the point count of a
    /// single section. Example: PLINE MULTIPLE 2 2 x y x y 3 x y x y x y gives two sections, of 2
    /// and 3 points.
    /// </summary>
    private MiObjPline GetMiPline() {
      mwr.ReadWord();
      int num_sect;
      if(mwr.CurrentWordUpper == "MULTIPLE") {
        num_sect = ParseCount(mwr.ReadWord());
        mwr.ReadWord();
      } else
        num_sect = 1;
      List<KPointList<KPointXY>> sections = new List<KPointList<KPointXY>>();
      for(int i = 0; i < num_sect; i++) {
        int num_point = ParseCount(mwr.CurrentWord);
        sections.Add(ReadPoints(num_point));
        // Between sections the next count is read here. After the last section nothing is read,
        // because ReadStyle reads its own first word.
        if(i != num_sect - 1)
          mwr.ReadWord();
      }
      MiGeoPline geo = new MiGeoPline(sections.Count);
      foreach(KPointList<KPointXY> section in sections)
        geo.Sections.Add(section);
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjPline(geo, null);
      return new MiObjPline(geo, (MiObjStylePline)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Pline, sb.ToString()));
    }

    private MiObjRegion GetMiRegion() {
      // Each polygon count is fetched with ReadWord, since ReadPoints leaves the last coordinate
      // as the current word. Example: REGION 2 4 … 3 … gives polygons of 4 and 3 points.
      int num_pol = ParseCount(mwr.ReadWord());
      List<KPointList<KPointXY>> polygons = new List<KPointList<KPointXY>>();
      for(int i = 0; i < num_pol; i++) {
        int num_point = ParseCount(mwr.ReadWord());
        polygons.Add(ReadPoints(num_point));
      }
      MiGeoRegion geo = new MiGeoRegion(polygons.Count);
      foreach(KPointList<KPointXY> polygon in polygons)
        geo.Polygons.Add(polygon);
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjRegion(geo, null);
      return new MiObjRegion(geo, (MiObjStyleRegion)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Region, sb.ToString()));
    }

    private MiObjArc GetMiArc() {
      MiGeoArc geo = new MiGeoArc(
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo)
          );
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjArc(geo, null);
      // An arc takes the same line style type as LINE.
      return new MiObjArc(geo, (MiObjStyleLine)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Line, sb.ToString()));
    }

    private MiObjText GetMiText() {
      // The text is read through ReadText before the four coordinates, not through ReadWord.
      string text = mwr.ReadText();
      MiGeoText geo = new MiGeoText(
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          text
          );
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjText(geo, null);
      return new MiObjText(geo, (MiObjStyleText)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Text, sb.ToString()));
    }

    private MiObjRect GetMiRect() {
      MiGeoRect geo = new MiGeoRect(
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo)
          );
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjRect(geo, null);
      // RECT, ROUNDRECT and ELLIPSE all take the Polygon style; ROUNDRECT reads a fifth number.
      return new MiObjRect(geo, (MiObjStylePolygon)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Polygon, sb.ToString()));
    }

    private MiObjRoundRect GetMiRoundRect() {
      MiGeoRoundRect geo = new MiGeoRoundRect(
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo)
          );
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjRoundRect(geo, null);
      return new MiObjRoundRect(geo, (MiObjStylePolygon)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Polygon, sb.ToString()));
    }

    private MiObjEllipse GetMiEllipse() {
      MiGeoEllipse geo = new MiGeoEllipse(
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo),
          double.Parse(mwr.ReadWord(), Utils.EnFormatInfo)
          );
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjEllipse(geo, null);
      return new MiObjEllipse(geo, (MiObjStylePolygon)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Polygon, sb.ToString()));
    }

    private MiObjMultipoint GetMiMultipoint() {
      // Reads a count followed by that many points, and uses the Point style like POINT.
      int num_points = ParseCount(mwr.ReadWord());
      List<KPointXY> points = ReadPointList(num_points);
      MiGeoMultipoint geo = new MiGeoMultipoint(points.Count);
      foreach(KPointXY pt in points)
        geo.Points.Add(pt);
      StringBuilder sb = ReadStyle();
      if(sb.Length < 1) return new MiObjMultipoint(geo, null);
      return new MiObjMultipoint(geo, (MiObjStylePoint)MiStyleMifStringParser.Parse(MiObjStyleBase.StyleTypes.Point, sb.ToString()));
    }

    /// <summary>
    /// An optional part count after COLLECTION must be 1 to 3, and the word after it is then the
    /// first part keyword. If the word is not an integer, it is itself the first part keyword and
    /// three parts are expected. Each part reader ends on the next keyword, so the loop can switch
    /// on it again.
    /// </summary>
    private MiObjCollection GetMiCollection() {
      int numparts;
      if(int.TryParse(mwr.ReadWord(), out numparts)) {
        if(numparts < 1 || numparts > 3)
          throw new InvalidOperationException("Invalid num_parts: " + numparts);
        mwr.ReadWord();
      } else
        numparts = 3;
      MiObjRegion r = null;
      MiObjPline p = null;
      MiObjMultipoint m = null;
      // A repeated part type overwrites the earlier one. If fewer parts follow than expected, the
      // next word is still taken as a part when it is REGION, PLINE or MULTIPOINT; any other word
      // throws.
      while(numparts-- > 0) {
        switch(mwr.CurrentWordUpper) {
          case "REGION":
            r = GetMiRegion();
            break;
          case "PLINE":
            p = GetMiPline();
            break;
          case "MULTIPOINT":
            m = GetMiMultipoint();
            break;
          default:
            throw new InvalidOperationException(string.Format("Invalid term \"{0}\"", mwr.CurrentWord));
        }
      }
      // A missing part becomes a null geometry and a null style in the collection.
      return new MiObjCollection(
        new MiGeoCollection((r == null) ? null : r.Geometry, (p == null) ? null : p.Geometry, (m == null) ? null : m.Geometry),
        new MiObjStyleCollection((r == null) ? null : r.Style, (p == null) ? null : p.Style, (m == null) ? null : m.Style)
      );
    }
  }
}
