/*
 * Subclasses ListView with an empty constructor, so it behaves exactly like the base control.
 */
using System.Windows.Forms;

namespace FF14TextReader
{
	public class ExListView : ListView
	{
		public ExListView()
		{
		}
	}
}
