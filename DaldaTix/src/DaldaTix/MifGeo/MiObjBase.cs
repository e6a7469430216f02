using System;
using System.Collections.Generic;
using System.ComponentModel;
using DaldaTix.Mif;

namespace DaldaTix.MifGeo
{
	//*** MiObjBase ***//

	/// <summary>
	/// Базовый класс для любого графического объекта ЦР (MapInfo Region)
	/// </summary>
	public abstract class MiObjBase : INotifyPropertyChanged, ICloneable, IEquatable<MiObjBase>
	{
		/// <summary>
		/// ObjType and ObjName read through geometry, so both need it to be non-null. Style may be
		/// null; every derived Clone, Equals and GetHashCode shown allows for that.
		/// </summary>
		private MiGeoBase geometry;
		private DaldaTix.MifStyle.MiObjStyleBase style;

		//*** Copy-Paste ***//

		/// <summary>
		/// Вызов visitor.Visit(objname obj); используется в Mif.MiObjMBOperatorCreator
		/// </summary>
		/// <param name="visitor"></param>
		internal abstract void Accept(IMiObjVisitor visitor);

		protected abstract object clone();

		/// <summary>
		/// Возвращает числовое значение типа объекта TObjType
		/// </summary>
		public int ObjType { get { return geometry.ObjType; } }

		/// <summary>
		/// Возвращает строковое значение названия типа объекта (как в self.ObjType т.е. TObjType)
		/// </summary>
		public string ObjName { get { return geometry.ObjName; } }

		/// <summary>
		/// Геометрия объекта
		/// </summary>
		public MiGeoBase Geometry
		{
			get { return geometry; }
			// The setters are protected. Derived classes expose typed Geometry and Style
			// properties that hide these and narrow the accepted type.
			protected set { geometry = value; OnPropertyChanged("Geometry"); }
		}

		/// <summary>
		/// Стиль объекта
		/// </summary>
		public DaldaTix.MifStyle.MiObjStyleBase Style
		{
			get { return style; }
			protected set { style = value; OnPropertyChanged("Style"); }
		}

		/// <summary>
		/// This is private, so derived classes must use the constructor that takes geometry and
		/// style.
		/// </summary>
		private MiObjBase() { }

		protected MiObjBase(MiGeoBase geometry, MifStyle.MiObjStyleBase style)
		{
			this.geometry = geometry;
			this.style = style;
		}

		//**************//

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		//**************

		//*** Generics ***//

		/// <summary>
		/// Глубокое клонирование
		/// </summary>
		/// <returns>The cloned object</returns>
		public object Clone()
		{
			// Dispatches to the derived clone(), which returns a copy of the derived type.
			return clone();
		}

		/// <summary>
		/// Глубокое сравнение по содержимому всех атрибутов
		/// </summary>
		/// <param name="obj">The object to compare the current object</param>
		/// <returns>Returns true iff all geometry and style attribute values are equal, otherwise false</returns>
		public override bool Equals(object obj)
		{
			//Если нужно проверить на равенство типов объектов, то предпочтительно использовать
			//либо MiObjBase.Equals(MiObjBase), либо Type(MiObjBase) == Type(obj) перед Equals(object)
			return Equals(obj as MiObjBase);
		}

		/// <summary>
		/// Глубокое сравнение по содержимому всех атрибутов
		/// </summary>
		/// <param name="obj">The object to compare with the current object</param>
		/// <returns>Returns true iff all geometry and style attribute values are equal, otherwise false</returns>
		public abstract bool Equals(MiObjBase obj);

		/// <summary>
		/// Функция хеширования, согласованная с абстрактным Equals, для использования в коллекциях типа HashSet
		/// </summary>
		/// <returns>hash code</returns>
		public override int GetHashCode()
		{
			// A constant hash is consistent with any Equals. Each derived class shown overrides it
			// with a content hash.
			return -1;
		}

		//**************//

		/// <summary>
		/// Метод проверяет на валидность из предположения что тип обекта находится в диапазоне {1,...,11} т.е. среди TObjType
		/// </summary>
		/// <returns>Возращает true, если наш объект является правильно созданным по отношению к определнному в MapBasic типу объекта (точка, линия, полигон и тд.) и его стилю.</returns>
		/// /// <returns>Возращает сообщение об ошибке с выявленными несоответствиями false, если таковые имеются.</returns>
		public bool IsMiObjValid()
		{
			return DaldaTix.Mif.MiObjValidator.IsMiObjValid(this);
		}

		public bool IsMiObjValid(out string errString)
		{
			return DaldaTix.Mif.MiObjValidator.IsMiObjValid(this, out errString);
		}

		public static MiObjBase ParseMif(string str)
		{
			return MifObjParser.Parse(str);
		}

		public static bool TryParseMif(string str, out MiObjBase miObj)
		{
			// Any exception from parsing, of any kind, is turned into false with a null result.
			try
			{
				miObj = ParseMif(str);
				return true;
			}
			catch
			{
				miObj = null;
				return false;
			}
		}

		public string GetMifString()
		{
			return MiObjMifStringCreator.GetMifString(this).ToString();
		}

		public override string ToString()
		{
			// ToString yields the full interchange text, so string formatting and debugger views
			// show the serialized object.
			return GetMifString();
		}

		public string GetCreateOperator()
		{
			return MiObjMBOperatorCreator.GetCreateOperator(this).ToString();
		}

		public string GetCreateOperator(string var_name)
		{
			return MiObjMBOperatorCreator.GetCreateOperator(this, var_name).ToString();
		}

		public string GetCreateOperator(int win_id)
		{
			return MiObjMBOperatorCreator.GetCreateOperator(this, win_id).ToString();
		}
	}
	
}
