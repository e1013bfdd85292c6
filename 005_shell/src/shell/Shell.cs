using System.Windows.Forms;

namespace shell
{
	/// <summary>
	/// Empty class, kept only as a type in this namespace.
	/// </summary>
	public class Shell
	{
	}
}
