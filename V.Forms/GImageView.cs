using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace V.Forms
{
	/// <summary>
	/// Image gallery: the folders under a root in a tree, the images of the selected folder as
	/// thumbnails; an image can be dragged out as an ImageInfo.
	/// </summary>
	public class GImageView : UserControl
	{
		/// <summary>
		/// Drag data of an image of the gallery.
		/// </summary>
		[Serializable]
		public class ImageInfo
		{
			private string m_path;

			public ImageInfo(string path)
			{
				m_path = path;
			}

			/// <summary>
			/// Full path of the image file.
			/// </summary>
			public string path
			{
				get { return m_path; }
			}
		}

		private static readonly string[] c_extensions = new string[] { ".png", ".bmp", ".jpg", ".jpeg", ".gif", ".tif", ".tiff", ".ico" };
		private const int c_thumbnailSize = 48;

		private TreeView m_treeView;
		private Splitter m_splitter;
		private ListView m_listView;
		private ImageList m_imageList;
		private string m_rootPath = string.Empty;

		public GImageView()
		{
			m_treeView = new TreeView();
			m_splitter = new Splitter();
			m_listView = new ListView();
			m_imageList = new ImageList();
			SuspendLayout();
			m_treeView.Dock = DockStyle.Top;
			m_treeView.Height = 100;
			m_treeView.HideSelection = false;
			m_treeView.AfterSelect += new TreeViewEventHandler(_treeView_AfterSelect);
			m_splitter.Dock = DockStyle.Top;
			m_imageList.ColorDepth = ColorDepth.Depth32Bit;
			m_imageList.ImageSize = new Size(c_thumbnailSize, c_thumbnailSize);
			m_listView.Dock = DockStyle.Fill;
			m_listView.View = View.LargeIcon;
			m_listView.LargeImageList = m_imageList;
			m_listView.MultiSelect = false;
			m_listView.ItemDrag += new ItemDragEventHandler(_listView_ItemDrag);
			Controls.Add(m_listView);
			Controls.Add(m_splitter);
			Controls.Add(m_treeView);
			ResumeLayout(false);
		}

		/// <summary>
		/// Root folder of the gallery.
		/// </summary>
		public string rootPath
		{
			get { return m_rootPath; }
		}

		/// <summary>
		/// The thumbnails of the selected folder; each item's Tag is its ImageInfo.
		/// </summary>
		public ListView listView
		{
			get { return m_listView; }
		}

		/// <summary>
		/// Shows the folders under rootPath and the images of rootPath itself.
		/// </summary>
		public void FillTreeView(string rootPath)
		{
			m_rootPath = rootPath;
			m_treeView.BeginUpdate();
			try
			{
				m_treeView.Nodes.Clear();
				if (rootPath == null || !Directory.Exists(rootPath))
				{
					FillListView(null);
					return;
				}
				TreeNode root = new TreeNode(Path.GetFileName(rootPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)));
				root.Tag = rootPath;
				AddFolders(root, rootPath);
				m_treeView.Nodes.Add(root);
				root.Expand();
				m_treeView.SelectedNode = root;
			}
			finally
			{
				m_treeView.EndUpdate();
			}
			FillListView(rootPath);
		}

		private void AddFolders(TreeNode node, string path)
		{
			string[] folders = Directory.GetDirectories(path);
			Array.Sort(folders);
			foreach (string folder in folders)
			{
				TreeNode child = new TreeNode(Path.GetFileName(folder));
				child.Tag = folder;
				AddFolders(child, folder);
				node.Nodes.Add(child);
			}
		}

		private void FillListView(string folder)
		{
			m_listView.BeginUpdate();
			try
			{
				m_listView.Items.Clear();
				foreach (Image image in m_imageList.Images)
					image.Dispose();
				m_imageList.Images.Clear();
				if (folder == null || !Directory.Exists(folder))
					return;
				string[] files = Directory.GetFiles(folder);
				Array.Sort(files);
				foreach (string file in files)
				{
					if (Array.IndexOf(c_extensions, Path.GetExtension(file).ToLower()) < 0)
						continue;
					try
					{
						m_imageList.Images.Add(Thumbnail(file));
						ListViewItem item = new ListViewItem(Path.GetFileNameWithoutExtension(file), m_imageList.Images.Count - 1);
						item.Tag = new ImageInfo(file);
						m_listView.Items.Add(item);
					}
					catch (Exception e)
					{
						Console.Error.WriteLine(e);
					}
				}
			}
			finally
			{
				m_listView.EndUpdate();
			}
		}

		private static Image Thumbnail(string file)
		{
			// The file is read into memory so that it is not kept open.
			using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(file)))
			using (Image image = Image.FromStream(stream))
			{
				Bitmap thumbnail = new Bitmap(c_thumbnailSize, c_thumbnailSize);
				using (Graphics g = Graphics.FromImage(thumbnail))
				{
					double scale = Math.Min((double)c_thumbnailSize / image.Width, (double)c_thumbnailSize / image.Height);
					int w = Math.Max(1, (int)(image.Width * scale));
					int h = Math.Max(1, (int)(image.Height * scale));
					g.DrawImage(image, (c_thumbnailSize - w) / 2, (c_thumbnailSize - h) / 2, w, h);
				}
				return thumbnail;
			}
		}

		private void _treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			FillListView(e.Node != null ? e.Node.Tag as string : null);
		}

		private void _listView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			ListViewItem item = e.Item as ListViewItem;
			if (item != null && item.Tag is ImageInfo)
				m_listView.DoDragDrop(item.Tag, DragDropEffects.Copy);
		}
	}
}
