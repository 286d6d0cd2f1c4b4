using System.Windows.Forms;

namespace Galrevia
{
	public partial class MainForm : Form
	{
	}
}
