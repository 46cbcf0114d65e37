using System.Windows.Forms;
using WComp.Beans;


namespace WComp.BasicBeans
{
	/// <summary>
	/// Extended ListBox class (For better use of the Table bean)
	/// </summary>
	[Bean]
	public class StringListBox : ListBox
	{
			
		public StringListBox()
		{
		}

		
		/// <summary>
		/// Clear the items
		/// </summary>
		public void Clear()
		{
			// Removes every item but keeps the list box's other settings.
			Items.Clear();
		}


		/// <summary>
		/// Add an items to the ListBox
		/// </summary>
		/// <param name="item">The item text</param>
		public void AddItem(string item)
		{
			this.Items.Add(item);
		}

		/// <summary>
		/// Add items to the ListBox
		/// </summary>
		/// <param name="items">The item texts</param>
		public void AddItems(string[] items)
		{
			// A null array throws here; an empty one adds nothing and leaves existing items in
			// place.
			for (int i = 0; i < items.Length; i++)
				this.Items.Add(items[i]);
		}
	}
}
