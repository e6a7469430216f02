/*
 * Holds a font-based symbol style: a shape code, a font name, style flags and a rotation, added to
 * the color and size passed to MiStyleSymbol. The setters keep these fields valid: they ignore
 * negative shapes and blank font names, and they fold rotation into [0, 360). The constructor
 * applies the same rules, substituting defaults for rejected values. Each accepted property change
 * raises OnPropertyChanged. Equality and hashing both treat the font name case-insensitively, so
 * the two stay consistent.
 */
using System;
using System.Drawing;

namespace DaldaTix.MifStyle {
  [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  public sealed class MiStyleSymbolFont : MiStyleSymbol, IEquatable<MiStyleSymbolFont> {
    #region Constants

    private const string defaultFont = "Symbol";
    private const int defaultShape = 42;

    #endregion

    #region Enums

    /// <summary>
    /// Each value is a separate bit, so Bold together with Shadow is 33; Plain means no bit is set.
    /// </summary>
    [Flags]
    public enum FontStyles : short {
      Plain = 0,
      Bold = 1,
      Border = 16,
      Shadow = 32,
      Halo = 256,
    } //FontStyles

    #endregion

    #region Private data

    /// <summary>
    /// Both the setter and the constructor reject only negative values.
    /// </summary>
    private short shape; //[32 ... 255]
    private string fontname; //[1 ... 31] словам
    private FontStyles fontstyle;
    private double rotation; //[0.0 ... 360.0] градусам

    #endregion

    #region Accept method
    internal override void Accept(IMiStyleVisitor visitor) {
      visitor.Visit(this);
    }
    #endregion

    #region Properties
    public short Shape {
      get {
        return shape;
      }
      set {
        // A negative value is dropped silently, and no notification is raised.
        if(value >= 0) {
          shape = value;
          OnPropertyChanged("Shape");
        }
      }
    }

    /// <summary>
    /// [Bug #9595] MIF Parser: Обработка символов невидимки
    /// </summary>
    public bool IsInvisible {
      get {
        // Compares with 0x20, the low end of the range noted on the shape field.
        return (this.Shape == 0x20);
      }
    }

    [System.ComponentModel.Editor(typeof(DaldaTix.MifEditors.FontNameEditor),
        typeof(System.Drawing.Design.UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(DaldaTix.MifEditors.MiFontNameConverter))]
    public string FontName {
      get {
        return fontname;
      }
      set {
        // Null, empty or whitespace names are ignored, so FontName is never blank after
        // construction.
        if(!string.IsNullOrWhiteSpace(value)) {
          fontname = value;
          OnPropertyChanged("FontName");
        }
      }
    }

    public FontStyles FontStyle {
      get {
        return fontstyle;
      }
      set {
        fontstyle = value;
        OnPropertyChanged("FontStyle");
      }
    }

    /// <summary>
    /// Normalized to [0 .. 360) degrees
    /// </summary>
    public Double Rotation {
      get {
        return rotation;
      }
      set {
        // The C# % operator keeps the sign of the dividend. So -90 gives -90 and then 270, 725
        // gives 5, and 360 gives 0.
        double r = value % 360.0;
        rotation = (r >= 0 ? r : (r + 360.0));
        OnPropertyChanged("Rotation");
      }
    }

    public bool IsPlain {
      get {
        // True only when no flag bit is set; for example, Halo alone makes it false.
        return fontstyle == FontStyles.Plain;
      }
    }

    public bool IsBold {
      get {
        return ((short)fontstyle & (short)FontStyles.Bold) > 0;
      }
      set {
        // The change goes through FontStyle, so the FontStyle notification is raised before
        // IsBold's. HasBorder, HasShadow and HasHalo follow the same pattern with their own bits.
        if(value)
          FontStyle = (FontStyles)((short)fontstyle | (short)FontStyles.Bold);
        else
          FontStyle = (FontStyles)((short)fontstyle & ~(short)FontStyles.Bold);
        OnPropertyChanged("IsBold");
      }
    }

    public bool HasBorder {
      get {
        return ((short)fontstyle & (short)FontStyles.Border) > 0;
      }
      set {
        if(value)
          FontStyle = (FontStyles)((short)fontstyle | (short)FontStyles.Border);
        else
          FontStyle = (FontStyles)((short)fontstyle & ~(short)FontStyles.Border);
        OnPropertyChanged("HasBorder");
      }
    }

    public bool HasShadow {
      get {
        return ((short)fontstyle & (short)FontStyles.Shadow) > 0;
      }
      set {
        if(value)
          FontStyle = (FontStyles)((short)fontstyle | (short)FontStyles.Shadow);
        else
          FontStyle = (FontStyles)((short)fontstyle & ~(short)FontStyles.Shadow);
        OnPropertyChanged("HasShadow");
      }
    }

    public bool HasHalo {
      get {
        return ((short)fontstyle & (short)FontStyles.Halo) > 0;
      }
      set {
        if(value)
          FontStyle = (FontStyles)((short)fontstyle | (short)FontStyles.Halo);
        else
          FontStyle = (FontStyles)((short)fontstyle & ~(short)FontStyles.Halo);
        OnPropertyChanged("HasHalo");
      }
    }

    #endregion

    #region Constructors
    /// <summary>
    /// Defaults are defaultShape, black, size 12, defaultFont, plain style and no rotation.
    /// </summary>
    public MiStyleSymbolFont()
      : this(defaultShape, Color.Black, 12, defaultFont) {
    }
    /// <summary>
    /// пара (MIN) MI30 имеет место быть в природе, пришлось поломать
    /// </summary>
    /// <param name="shape">0 .. 255</param>
    /// <param name="color"></param>
    /// <param name="size"></param>
    /// <param name="fontname">1^31 slovams</param>
    /// <param name="fontstyle">?</param>
    /// <param name="rotation">0.0 .. 360.0</param>
    public MiStyleSymbolFont(short shape, Color color, short size, string fontname, FontStyles fontstyle = FontStyles.Plain, double rotation = 0) : base(color, size) {
      // Invalid arguments fall back to defaults instead of throwing. The fields are set directly,
      // so no notifications are raised.
      if(shape >= 0)
        this.shape = shape;
      else
        this.shape = defaultShape;
      if(!string.IsNullOrWhiteSpace(fontname))
        this.fontname = fontname;
      else
        this.fontname = defaultFont;
      this.fontstyle = fontstyle;
      double r = rotation % 360.0;
      this.rotation = (r >= 0 ? r : (r + 360.0));
    }
    #endregion

    #region From ICloneable
    protected override object clone() {
      return this.Clone();
    }

    public MiStyleSymbolFont Clone() {
      // Goes through the constructor, whose checks leave already-valid values unchanged.
      return new MiStyleSymbolFont(shape, this.Color, this.Size, fontname, fontstyle, rotation);
    }
    #endregion

    #region From IEquatable
    public override bool Equals(MiStyleBase obj) {
      return Equals(obj as MiStyleSymbolFont);
    }

    public bool Equals(MiStyleSymbolFont stl) {
      // Font names are compared with OrdinalIgnoreCase, so Symbol equals SYMBOL. Rotation must
      // match exactly as a double.
      if (stl == null || this.GetType() != stl.GetType())
        return false;
      return (shape == stl.shape) 
        && (Color == stl.Color) 
        && (Size == stl.Size) 
        && fontname.Equals(stl.fontname, StringComparison.OrdinalIgnoreCase) 
        && (fontstyle == stl.fontstyle) 
        && (rotation == stl.rotation);
    }

    public override int GetHashCode() {
      // Hashes the name with the same ignore-case comparison that Equals uses, so equal instances
      // hash alike.
      return Utils.CombineHashCodes(Shape.GetHashCode(),
          this.Color.GetHashCode(),
          this.Size.GetHashCode(),
          StringComparer.OrdinalIgnoreCase.GetHashCode(fontname),
          fontstyle.GetHashCode(),
          rotation.GetHashCode());
    }
    #endregion
  }
}
