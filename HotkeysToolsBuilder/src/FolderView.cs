using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Drawing;


namespace Hotkeys.Tools.Builder
{
	public class FolderView : UserControl
	{
		#region Declarations

		#region Controls
		private System.Windows.Forms.TreeView treeView;

		private System.Windows.Forms.ImageList systemImageList;

		private System.ComponentModel.Container components = null;
		private ArrayList ignoreEventsForFiles = new System.Collections.ArrayList();

		private System.IO.FileSystemWatcher fileSystemWatcher;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem deleteMenuItem;
		private System.Windows.Forms.MenuItem copyMenuItem;
		private System.Windows.Forms.MenuItem cutMenuItem;
		private System.Windows.Forms.MenuItem pasteMenuItem;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem propertiesMenuItem;
		#endregion
		#region Event delegates

		public event SelectedPathChangedEventHandler SelectedPathChanged;

		public event BeforeDeleteEventHandler BeforeDelete;

		#endregion

		#region Variable Declarations

		#region Maps
		private Hashtable extensionIconIndexTable = new Hashtable();
		#endregion

		#region Cutting and Pasting
		private string clipboardFile = "";
		private ClipboardMode clipboardMode = ClipboardMode.None;
		#endregion
		#region Properties
		private string path="";
		#endregion

		#endregion

		#endregion


		#region Constructor and Dispose

		public FolderView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
				fileSystemWatcher.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FolderView));
			this.treeView = new System.Windows.Forms.TreeView();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.cutMenuItem = new System.Windows.Forms.MenuItem();
			this.copyMenuItem = new System.Windows.Forms.MenuItem();
			this.pasteMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.propertiesMenuItem = new System.Windows.Forms.MenuItem();
			this.systemImageList = new System.Windows.Forms.ImageList(this.components);
			this.fileSystemWatcher = new System.IO.FileSystemWatcher();
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher)).BeginInit();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.AllowDrop = true;
			this.treeView.ContextMenu = this.contextMenu;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.FullRowSelect = true;
			this.treeView.HideSelection = false;
			this.treeView.ImageList = this.systemImageList;
			this.treeView.ItemHeight = 18;
			this.treeView.LabelEdit = true;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			this.treeView.Size = new System.Drawing.Size(416, 440);
			this.treeView.TabIndex = 0;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.cutMenuItem,
																						this.copyMenuItem,
																						this.pasteMenuItem,
																						this.deleteMenuItem,
																						this.menuItem1,
																						this.propertiesMenuItem});
			// 
			// cutMenuItem
			// 
			this.cutMenuItem.Index = 0;
			this.cutMenuItem.Text = "Cu&t";
			this.cutMenuItem.Click += new System.EventHandler(this.cutMenuItem_Click);
			// 
			// copyMenuItem
			// 
			this.copyMenuItem.Index = 1;
			this.copyMenuItem.Text = "Cop&y";
			this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
			// 
			// pasteMenuItem
			// 
			this.pasteMenuItem.Index = 2;
			this.pasteMenuItem.Text = "&Paste";
			this.pasteMenuItem.Click += new System.EventHandler(this.pasteMenuItem_Click);
			// 
			// deleteMenuItem
			// 
			this.deleteMenuItem.Index = 3;
			this.deleteMenuItem.Text = "&Delete";
			this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 4;
			this.menuItem1.Text = "-";
			// 
			// propertiesMenuItem
			// 
			this.propertiesMenuItem.Index = 5;
			this.propertiesMenuItem.Text = "P&roperties";
			// 
			// systemImageList
			// 
			this.systemImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.systemImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.systemImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("systemImageList.ImageStream")));
			this.systemImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// fileSystemWatcher
			// 
			this.fileSystemWatcher.EnableRaisingEvents = true;
			this.fileSystemWatcher.IncludeSubdirectories = true;
			this.fileSystemWatcher.SynchronizingObject = this;
			this.fileSystemWatcher.Deleted += new System.IO.FileSystemEventHandler(this.fileSystemWatcher_Deleted);
			this.fileSystemWatcher.Renamed += new System.IO.RenamedEventHandler(this.fileSystemWatcher_Renamed);
			this.fileSystemWatcher.Changed += new System.IO.FileSystemEventHandler(this.fileSystemWatcher_Changed);
			this.fileSystemWatcher.Created += new System.IO.FileSystemEventHandler(this.fileSystemWatcher_Created);
			// 
			// FolderView
			// 
			this.ContextMenu = this.contextMenu;
			this.Controls.Add(this.treeView);
			this.Name = "FolderView";
			this.Size = new System.Drawing.Size(416, 440);
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion


		#region Event Handlers

		#region Folder View

		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Dispatch to listeners tell them the selected path has changed.
			if (SelectedPathChanged!=null) 
				SelectedPathChanged(this, new FolderViewEventArgs(this.SelectedPath));


		}

		private void treeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// A folder that has no child nodes yet is filled when it is first expanded. A folder
			// that is truly empty is scanned again on every expand.
			if (e.Node.Nodes.Count == 0)
			{
				addPathToTreeNode((string) e.Node.Tag, e.Node, true);
			}
		}
		#endregion
		#region Context Menu handling

		private void cutMenuItem_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.DataObject data = 
				new DataObject(DataFormats.Text, this.SelectedPath);

			Clipboard.SetDataObject(data);
			clipboardFile = this.SelectedPath;
			clipboardMode = ClipboardMode.Cut;
		}

		private void copyMenuItem_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.DataObject data = 
				new DataObject(DataFormats.Text, this.SelectedPath);

			Clipboard.SetDataObject(data);
			clipboardFile = this.SelectedPath;
			clipboardMode = ClipboardMode.Copy;
		}

		private void pasteMenuItem_Click(object sender, System.EventArgs e)
		{
			IDataObject iData = Clipboard.GetDataObject();
			if (iData != null && iData.GetDataPresent(DataFormats.Text))
			{
				string sourcePath = (string)iData.GetData(DataFormats.Text);
				
				// Send event notifying subscribers that save on active
				// SrcDocument is about to occur.
				if (BeforeDelete!=null) 
					BeforeDelete(this, new FolderViewEventArgs(this.SelectedPath));

				try
				{
					// The destination is the folder of the current selection, or the parent folder
					// when a file is selected. When nothing is selected CurrentFolder is empty,
					// and the target resolves against the working directory.
					string destinationPath = System.IO.Path.Combine(this.CurrentFolder, System.IO.Path.GetFileName(sourcePath));
					if (File.Exists(sourcePath))
					{
						// A paste moves the item only when it matches the item last cut in this
						// control. After the move the mode becomes Copy, so pasting again copies
						// from the new location.
						if ((sourcePath==clipboardFile) && (clipboardMode==ClipboardMode.Cut))
						{
							// Move file
							File.Move(sourcePath, destinationPath);
							clipboardMode=ClipboardMode.Copy;
						}
						else if ((sourcePath==clipboardFile) && (clipboardMode==ClipboardMode.Copy))
						{
							// Copy file
							File.Copy(sourcePath, destinationPath);
						}
						else
						{
							// Copy file
							clipboardMode=ClipboardMode.None;
							// The text on the clipboard came from somewhere else, so the cut or
							// copy state held here is cleared and the item is copied.
							clipboardFile = "";
							File.Copy(sourcePath, destinationPath);
						}
						
					}
					else if (Directory.Exists(sourcePath))
					{
						if ((sourcePath==clipboardFile) && (clipboardMode==ClipboardMode.Cut))
						{
							// Move file
							Directory.Move(sourcePath, destinationPath);
							clipboardMode=ClipboardMode.Copy;
						}
						else if ((sourcePath==clipboardFile) && (clipboardMode==ClipboardMode.Copy))
						{
							// Copy file
							CopyDirectory(sourcePath, destinationPath);
						}
						else
						{
							// Copy file
							clipboardMode=ClipboardMode.None;
							clipboardFile = "";
							CopyDirectory(sourcePath, destinationPath);
						}
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show("Failed to paste: " + sourcePath + "because: " + ex.Message, "Paste failure", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				
			}
		}

		private void deleteMenuItem_Click(object sender, System.EventArgs e)
		{
			// Delete the item
			if (DialogResult.Yes ==
				MessageBox.Show(this, 
				"Are you sure you want to permanently delete the selected item?",
				"Permanently delete item?",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question))
			{
				// Send event notifying subscribers that save on active
				// SrcDocument is about to occur.
				if (BeforeDelete!=null) 
					BeforeDelete(this, new FolderViewEventArgs(this.SelectedPath));

				try
				{
					if (File.Exists(this.SelectedPath))
					{
						File.Delete(this.SelectedPath);
					}
					else if (Directory.Exists(this.SelectedPath))
					{
						// Deletes recursively. The tree node is removed later by the watcher's
						// Deleted event, not here.
						Directory.Delete(this.SelectedPath, true);
					}
				}
				catch(Exception ex)
				{
					Console.WriteLine("Failed to delete item because: {0}", ex.ToString());
					MessageBox.Show(this, "Failed to delete item because: " + ex.Message, "Failed to delete item", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
		#endregion
		#region File handling

		private void fileSystemWatcher_Changed(object sender, System.IO.FileSystemEventArgs e)
		{
			// Do nothing (no need to update tree view for files changed).
		}

		private void fileSystemWatcher_Created(object sender, System.IO.FileSystemEventArgs e)
		{
			try
			{
				// Paths listed in IgnoreEventsForFiles, the selected path and hidden items make no
				// change to the tree. GetAttributes throws if the item is already gone, and the
				// catch below swallows that.
				if ((ignoreEventsForFiles.Contains(e.FullPath)) || 
					(e.FullPath==this.SelectedPath) ||
					((File.GetAttributes(e.FullPath) & FileAttributes.Hidden)==FileAttributes.Hidden))
					return;
				// Refresh the tree view 
				Console.WriteLine(e.ChangeType.ToString() + ", " + e.Name + ": " + e.FullPath);

				string dirName = System.IO.Path.GetDirectoryName(e.FullPath);
				// Returns null when the parent folder has no node, and the catch below then skips
				// the event.
				TreeNode dirNode = getNodeWithPath(dirName, treeView.Nodes);
				// A new folder gets its own node, which is then filled. A new file goes through
				// addPathToTreeNode, which skips it if a node with that path already exists.
				if ((Directory.Exists(e.FullPath)) && (!nodeHasPath(e.FullPath, dirNode)))
				{
					int imageIndex = getImageIndexForFileName(e.FullPath);

					// Create a new node and add it to the tree
					TreeNode newNode = new TreeNode(System.IO.Path.GetFileName(e.FullPath), imageIndex, imageIndex);
					newNode.Tag = e.FullPath;
					dirNode.Nodes.Add(newNode);
					addPathToTreeNode(e.FullPath, newNode, true);
				}
				else
				{
					addPathToTreeNode(e.FullPath, dirNode, false);
				}
				treeView.Update();
			}
			catch
			{
				// Suppress errors
			}

		}

		private void fileSystemWatcher_Deleted(object sender, System.IO.FileSystemEventArgs e)
		{
			deleteTreeViewItem(e.FullPath);

		}

		private void fileSystemWatcher_Renamed(object sender, System.IO.RenamedEventArgs e)
		{
			// An item renamed again or deleted before this event is handled is renamed in the tree
			// still; the events that follow take it from there.
			if ((ignoreEventsForFiles.Contains(e.FullPath)) || 
				((File.Exists(e.FullPath) || Directory.Exists(e.FullPath)) && (File.GetAttributes(e.FullPath) & FileAttributes.Hidden)==FileAttributes.Hidden))
				return;
			Console.WriteLine(e.ChangeType.ToString() + ", " + e.Name + ": " + e.FullPath);
			renameTreeViewItem(e.OldFullPath, e.FullPath);
		}
		#endregion

		#endregion

		#region Public Properties

		public string Path
		{
			set
			{
				// Setting the same path again does nothing. For a new path, watching stops and the
				// tree is cleared before the existence check, so a missing folder leaves the tree
				// empty and the watcher off.
				if (path!=value)
				{
					// Stop file system events while updating
					this.fileSystemWatcher.EnableRaisingEvents = false;
				
					// Clear the tree view
					treeView.Nodes.Clear();
				}
				else
					return;

				if (Directory.Exists(value))
				{
					path = value;
					populateTreeView(path);
					// The watcher is pointed at the new path and switched on only after the tree
					// is built, so events from the scan itself are never seen.
					fileSystemWatcher.Path = path;
					fileSystemWatcher.EnableRaisingEvents = true;
				}

			}
			get
			{
				return path;
			}
		}

		public string SelectedPath
		{
			set
			{
				selectFilePathInTreeView(value);
			}
			get
			{
				if (treeView.SelectedNode!=null)
				{
					return (string) treeView.SelectedNode.Tag;
				}
				else
				{
					return "";
				}
			}
		}

		public string CurrentFolder
		{
			get
			{
				if (treeView.SelectedNode!=null)
				{
					string path = (string) treeView.SelectedNode.Tag;
					// Determin whether the selected node is a folder
					if (Directory.Exists(path))
						return path;
					else
						return System.IO.Path.GetDirectoryName(path);
				}
				else
					return "";
			}
		}

		/// <summary>
		/// Callers add full paths to this list so that Created and Renamed events for those paths
		/// are ignored.
		/// </summary>
		public ArrayList IgnoreEventsForFiles
		{
			get
			{
				return ignoreEventsForFiles;
			}
		}
		#endregion
		
		#region Public Methods
		/// <summary>
		/// Copies the folder recursively, overwriting files already at the destination and merging
		/// into folders that already exist.
		/// A folder is not copied into itself.
		/// </summary>
		public static void CopyDirectory(string sourcePath, string destinationPath)
		{
			if ((System.IO.Path.GetFullPath(destinationPath) + System.IO.Path.DirectorySeparatorChar).StartsWith(System.IO.Path.GetFullPath(sourcePath) + System.IO.Path.DirectorySeparatorChar))
				throw new IOException("The destination folder is inside the source folder.");
			// For efficiency and speed we have limited the checking here--
			// refer to the MS Source Suite sample for more thorough checking.
			// Create the destination directory if required
			if (!Directory.Exists(destinationPath))
				Directory.CreateDirectory(destinationPath);

			// First copy the contents of the current directory.
			string[] entries = Directory.GetFileSystemEntries(sourcePath);
			foreach(string thisEntry in entries)
			{
				if (Directory.Exists(thisEntry))
				{
					CopyDirectory(thisEntry, System.IO.Path.Combine(destinationPath, System.IO.Path.GetFileName(thisEntry)));
				}
				else
				{
					File.Copy(thisEntry, System.IO.Path.Combine(destinationPath, System.IO.Path.GetFileName(thisEntry)), true);
				}
			}
		}
		#endregion

		#region Control Manipulation
		private void populateTreeView(string path)
		{
			treeView.Nodes.Clear();
			TreeNode rootNode = new TreeNode(System.IO.Path.GetFileName(path), 0, 0);
			rootNode.Tag = path;
			treeView.Nodes.Add(rootNode);
			addPathToTreeNode(path, rootNode, true);
			rootNode.Expand();
		}

		private bool nodeHasPath(string path, TreeNode nodeToSearch)
		{
			foreach(TreeNode node in nodeToSearch.Nodes)
			{
				if (node.Tag.ToString().ToLower()==path.ToLower())
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Adds a folder's subfolders and files, or a single file, under rootNode. With addChildren
		/// false, a folder gets only its direct subfolders and no files, which leaves a node for
		/// BeforeExpand to fill later.
		/// </summary>
		private void addPathToTreeNode(string path, TreeNode rootNode, bool addChildren)
		{
			// Check that it does not already exist
			if (nodeHasPath(path, rootNode))
				return;

			string[] childDirectories=null;
			string[] childFiles=null;

			// Listing a folder can throw IOException while it is being changed, so it is retried
			// up to 20 times with 100 ms between tries (about 2 seconds in all). If every try
			// fails, or the folder may not be read, the arrays stay null.
			for(int retries=0, maxRetries=20; retries<maxRetries; retries++)
			{
				try
				{
					if (Directory.Exists(path))
					{
						childDirectories = Directory.GetDirectories(path);
						childFiles = Directory.GetFiles(path);
					}
				}
				catch (IOException)
				{
					// It may be that we should just give up and return on this one
					System.Threading.Thread.Sleep(100);
					continue;
				}
				catch (UnauthorizedAccessException)
				{
				}

				break;
			}

			// Existence is checked again here because the folder may be removed during the
			// retries. A folder that could not be listed adds nothing.
			if (Directory.Exists(path) && childDirectories != null && childFiles != null)
			{
				foreach (string childDirectory in childDirectories)
				{
					int imageIndex = getImageIndexForFileName(childDirectory);

					// Create a new node and add it to the tree
					TreeNode newNode = new TreeNode(System.IO.Path.GetFileName(childDirectory), imageIndex, imageIndex);
					newNode.Tag = childDirectory;
					rootNode.Nodes.Add(newNode);

					if (addChildren)
						addPathToTreeNode(childDirectory, newNode, true);
				}
				if (addChildren)
				{
					foreach(string childFile in childFiles)
					{
						// Don't add hidden files
						bool hidden = ((File.GetAttributes(childFile) & FileAttributes.Hidden)==FileAttributes.Hidden); 
						if (!hidden)
							addPathToTreeNode(childFile, rootNode, false);
					}
				}
			}
			else if(File.Exists(path))
			{
				int imageIndex = getImageIndexForFileName(path);

				// Create a new node and add it to the tree
				TreeNode newNode = new TreeNode(System.IO.Path.GetFileName(path), imageIndex, imageIndex);
				newNode.Tag = path;
				rootNode.Nodes.Add(newNode);
			}
		}

		private int getImageIndexForFileName(string path)
		{
			if (Directory.Exists(path))
			{
				return 0;
			}
			else
			{
				string extension = System.IO.Path.GetExtension(path);
				// Icons are cached by extension, so the first file of each extension sets the icon
				// for all of them. Index 0 is kept for folders.
				// A link has an icon of its own.
				if (!extensionIconIndexTable.ContainsKey(extension) || path.EndsWith(".lnk"))
				{
					Icon systemIcon=null;

					//---------------------------------------------------------
					// Check to see if the icon is for a link file if so
					// then we need to get the associated icon file.
					if (path.EndsWith(".lnk"))
					{
						systemIcon = new HotKeysLib.ShellLink(path).SmallIcon;
					}
					//---------------------------------------------------------
					// Icon is not a link file so just get the icon from
					// the Shell just carry on
					else
					{
						systemIcon = new HotKeysLib.FileIcon(path).ShellIcon;
					}
					// Add the icon to the system Image List
					systemImageList.Images.Add(systemIcon);
					int imageIndex = systemImageList.Images.Count-1;

					// Add the icon and index to our lookup table so that we don't have to get 
					// it for the next file of the same type
					extensionIconIndexTable[extension] = imageIndex;
					return imageIndex;
				}
				else
				{
					return (int) extensionIconIndexTable[extension];
				}
			}
		}

		private void selectFilePathInTreeView(string filePath)
		{
			// First get the associated folder so that we only need to update 
			// a single folder node
			if (File.Exists(filePath))
			{
				TreeNode node = getNodeWithPath(filePath, treeView.Nodes);
				if(node!=null)
				{
					// Select the new node in the tree view
					treeView.SelectedNode = node;
				}

			}
		}			
		
		private TreeNode getNodeWithPath(string filePath, System.Windows.Forms.TreeNodeCollection nodesToSearch)
		{
			// Iterate through the child nodes to find the select item
			// an alternative implementation would the 
			// be to search each path to build the tree
			foreach (TreeNode node in nodesToSearch)
			{
				// Paths are matched without regard to case and depth-first, and only nodes already
				// built are searched. Folders that have never been expanded are not seen.
				if (((string)(node.Tag)).ToLower() == filePath.ToLower())
				{
					return node;
				}
				else
				{
					// Need to check if we haven't already inserted the selected node
					// in the tree
					if (node.Nodes.Count>0)
					{
						// Recursive call to travel down the branch
						TreeNode tn = getNodeWithPath(filePath, node.Nodes);
						if (tn!=null)
							return tn;
					}
				}
			}
			// Node was not found
			return null;
		}

		private void deleteTreeViewItem(string path)
		{
			TreeNode nodeToDelete = getNodeWithPath(path, treeView.Nodes);
			if (nodeToDelete!=null)
			{
				// Removes the node from its parent, or from the tree when the watched root itself
				// is deleted.
				nodeToDelete.Remove();
				treeView.Update();
			}
		}

		private void renameTreeViewItem(string oldPath, string newPath)
		{
			TreeNode nodeToRename = getNodeWithPath(oldPath, treeView.Nodes);
			if (nodeToRename!=null)
			{
				nodeToRename.Tag = newPath;
				nodeToRename.Text = System.IO.Path.GetFileName(newPath);
				// A renamed folder's nodes are built again, so they hold the new paths.
				if (Directory.Exists(newPath))
				{
					nodeToRename.Nodes.Clear();
					addPathToTreeNode(newPath, nodeToRename, true);
				}
			
				int imageIndex = getImageIndexForFileName(newPath);
				nodeToRename.ImageIndex  = imageIndex;
				nodeToRename.SelectedImageIndex = imageIndex;
			}
		}


		#endregion
	}
}
