/*
 * Holds a symbol style chosen by a shape number alone, added to the color and size passed to
 * MiStyleSymbol. The setter ignores negative shapes, and the constructor replaces them with
 * defaultShape. Equality and hashing both use shape, color and size.
 */
using System;
using System.Drawing;

namespace DaldaTix.MifStyle {
  [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  public sealed class MiStyleSymbolMi30 : MiStyleSymbol, IEquatable<MiStyleSymbolMi30> {
    #region Constants
    #endregion

    #region Private data
    private short shape; //0..69
    private const short defaultShape = 35;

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
        // Only negative values are rejected; they are dropped with no notification.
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
        // True only for shape 0x1F (31).
        return (this.Shape == 0x1F);
      }
    }

    #endregion

    #region Constructors
    /// <summary>
    /// Defaults are defaultShape, black and size 12.
    /// </summary>
    public MiStyleSymbolMi30()
      : this(defaultShape, Color.Black, 12) {
    }
    /// <summary>
    /// пара (MIN) MI30 имеет место быть в природе, пришлось поломать
    /// </summary>
    /// <param name="shape">0...69</param>
    /// <param name="color"></param>
    /// <param name="size"></param>
    public MiStyleSymbolMi30(short shape, Color color, short size) : base(color, size) {
      // Fields are set directly, so construction raises no notifications.
      if(shape >= 0)
        this.shape = shape;
      else
        this.shape = defaultShape;
    }
    #endregion

    #region From ICloneable
    protected override object clone() {
      return this.Clone();
    }

    public MiStyleSymbolMi30 Clone() {
      return new MiStyleSymbolMi30(shape, this.Color, this.Size);
    }
    #endregion

    #region From IEquatable
    public override bool Equals(MiStyleBase obj) {
      return Equals(obj as MiStyleSymbolMi30);
    }

    public bool Equals(MiStyleSymbolMi30 stl) {
      if (stl == null || this.GetType() != stl.GetType())
        return false;
      // Two instances are equal when shape, color and size all match; GetHashCode combines the
      // same three values.
      return (this.shape == stl.shape) && (Color == stl.Color) && (Size == stl.Size);
    }

    public override int GetHashCode() {
      return Utils.CombineHashCodes(
          shape.GetHashCode(),
          Color.GetHashCode(),
          Size.GetHashCode());
    }
    #endregion
  }
}
