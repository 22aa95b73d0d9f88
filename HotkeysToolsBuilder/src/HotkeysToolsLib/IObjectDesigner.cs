using System;

namespace HotKeysLib
{
	/// <summary>
	/// A control that shows an object of an object file in the object editor's designer tab.
	/// </summary>
	public interface IObjectDesigner
	{
		bool IsActiveDesigner { get; set; }
		object SelectedObject { get; set; }
		void Redraw();
	}

	/// <summary>
	/// Names the IObjectDesigner control that shows objects of the class it is put on.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ObjectDesignerAttribute : Attribute
	{
		private Type designerType;

		public ObjectDesignerAttribute(Type designerType)
		{
			this.designerType = designerType;
		}

		public Type DesignerType
		{
			get { return designerType; }
		}
	}
}
