using System;

namespace WComp.Beans
{
	/// <summary>
	/// Marks a class as a bean; Category is its group in a container's palette.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
	public class BeanAttribute : Attribute
	{
		public BeanAttribute()
		{
		}

		public BeanAttribute(string category)
		{
			this.category = category;
		}

		public string Category
		{
			get { return category; }
			set { category = value; }
		}

		private string category;
	}
}
