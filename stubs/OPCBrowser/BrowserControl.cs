// Stand-in for OPCBrowser.BrowserControl/BrowseData (outside Windows Forms library): browsing a
// VXL (TCP/IP) server lists its items (PhiTCPIP stand-in) in a small dialog and returns the one
// picked; nothing picked, or a server that cannot be reached, gives an empty selection.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OPCBrowser
{
	public class BrowseData
	{
		public string SelectedItem = "";
	}

	public class BrowserControl : UserControl
	{
		public BrowseData BrowseTCP(string ip, string port, string item, int mode, double x, double y)
		{
			BrowseData result = new BrowseData();
			if (!ushort.TryParse(port, out ushort portNumber))
				return result;
			string[] items = PhiTCPIPClientHandler.BrowseItems(ip, portNumber, 2000);
			using (Form form = new Form { Text = ip + ":" + port, StartPosition = FormStartPosition.Manual, Location = new Point((int)x, (int)y), Size = new Size(320, 400) })
			{
				ListBox list = new ListBox { Dock = DockStyle.Fill };
				list.Items.AddRange(items);
				list.SelectedItem = item;
				list.DoubleClick += (s, e) => form.DialogResult = DialogResult.OK;
				form.Controls.Add(list);
				if (form.ShowDialog() == DialogResult.OK && list.SelectedItem != null)
					result.SelectedItem = list.SelectedItem.ToString();
			}
			return result;
		}
	}
}
