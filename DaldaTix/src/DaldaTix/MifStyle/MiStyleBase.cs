/*
 * Gives elementary styles a shared change event, visitor dispatch, cloning through the protected
 * clone hook, and equality routed from Equals(object) to the typed abstract Equals. The base hash
 * is a constant -1, so derived styles override GetHashCode to keep equal values hashing alike and
 * in step with their Equals.
 */
using System;
using System.ComponentModel;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Base class for the elementary styles: pen, brush, font, symbols and label line.
	/// </summary>
	public abstract class MiStyleBase : INotifyPropertyChanged, ICloneable
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			var p = PropertyChanged;
			if (p != null)
				p(this, new PropertyChangedEventArgs(propertyName));
		}

		internal abstract void Accept(IMiStyleVisitor visitor);

		protected abstract object clone();

		public object Clone() { return clone(); }

		public abstract bool Equals(MiStyleBase obj);

		public override bool Equals(object obj)
		{
			return Equals(obj as MiStyleBase);
		}

		public override int GetHashCode()
		{
			return -1;
		}
	}
}
