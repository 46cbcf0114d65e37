using System.Drawing;

namespace WComp.Beans
{
	/// <summary>
	/// What a designer calls to show a bean on its canvas.
	/// </summary>
	public interface IDrawable
	{
		void setApplicationInfos(object id, object appliInfos);
		void Drawing(Graphics g);
		bool IsInside(int x, int y);
		void SetPosition(int left, int top);
	}
}
