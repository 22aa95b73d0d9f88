/*
 * A Windows Forms editor control that loads a file with lenient deserialization, shows the raw
 * file in an embedded web browser on a Source tab, and adds a Designer tab when the loaded
 * object's type carries an ObjectDesignerAttribute. Setting Filename drives the whole flow: it
 * disposes the previous object, deserializes the new one, picks a designer from a per-type cache
 * or creates one, and hands the object to the property grid. Each property-grid edit to that
 * object is written straight back to the file, then the browser and designer are refreshed. The
 * grid is assigned from outside through PropertyGrid, and Dispose unhooks from it.
 */
namespace Hotkeys.Tools.Builder
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Runtime.CompilerServices;
	using System.Xml.Serialization;
	using System.IO;
	using System.Reflection;
	using AxSHDocVw;
	using HotKeysLib;

	public class ObjectEditor : System.Windows.Forms.UserControl, IEditor
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage sourceTabPage;
		private AxSHDocVw.AxWebBrowser webBrowser;
		private System.Windows.Forms.ImageList imageList;

		private System.ComponentModel.IContainer components;
		
		private String filename = "";

		/// <summary>
		/// The object deserialized from filename and shown by both the designer and the grid; it is
		/// disposed when replaced if it implements IDisposable.
		/// </summary>
		private object fileObject = null;

		private IObjectDesigner designerControl = null;
		
		private TabPage designerTab = new TabPage("Designer");
		/// <summary>
		/// Designers taken off the Designer tab, keyed by their Type, so a later file needing the
		/// same designer type reuses that instance.
		/// </summary>
		private Hashtable cachedControls = new Hashtable();

		private PropertyGrid propertyGrid = null;

		public ObjectEditor()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			// The Designer tab may have been removed from tabControl, so it is disposed here
			// explicitly rather than relying on the tab control.
			if (designerTab!=null) designerTab.Dispose();
			if (designerControl!=null) ((Control)designerControl).Dispose();
			if (propertyGrid!=null)
			{
				// The grid is shared with other editors and outlives this one.
				propertyGrid.SelectedObjectsChanged-=new EventHandler(propertyGrid_SelectedObjectsChanged);
				propertyGrid.PropertyValueChanged-=new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
			}
			if (fileObject!=null)
			{
				if (propertyGrid!=null)
				{
					propertyGrid.SelectedObject=null;
				}
				if (fileObject.GetType().GetInterface("IDisposable")!=null)
				{
					((IDisposable)fileObject).Dispose();
				}
				fileObject=null;
				GC.Collect();
			}
			// Each cached designer is disposed; an exception from any one is swallowed so the rest
			// and base.Dispose still run.
			foreach (Control control in cachedControls.Values)
			{
				try
				{
					control.Dispose();
				}
				catch
				{}
			}
			base.Dispose( disposing );
			GC.Collect();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ObjectEditor));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.sourceTabPage = new System.Windows.Forms.TabPage();
			this.webBrowser = new AxSHDocVw.AxWebBrowser();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.tabControl.SuspendLayout();
			this.sourceTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.webBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControl.Controls.Add(this.sourceTabPage);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(640, 408);
			this.tabControl.TabIndex = 0;
			this.tabControl.TabIndexChanged += new System.EventHandler(this.tabControl_TabIndexChanged);
			// 
			// sourceTabPage
			// 
			this.sourceTabPage.Controls.Add(this.webBrowser);
			this.sourceTabPage.Location = new System.Drawing.Point(4, 4);
			this.sourceTabPage.Name = "sourceTabPage";
			this.sourceTabPage.Size = new System.Drawing.Size(632, 382);
			this.sourceTabPage.TabIndex = 1;
			this.sourceTabPage.Text = "Source";
			// 
			// webBrowser
			// 
			this.webBrowser.ContainingControl = this;
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser.Enabled = true;
			this.webBrowser.Location = new System.Drawing.Point(0, 0);
			this.webBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("webBrowser.OcxState")));
			this.webBrowser.Size = new System.Drawing.Size(632, 382);
			this.webBrowser.TabIndex = 0;
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// ObjectEditor
			// 
			this.Controls.Add(this.tabControl);
			this.Name = "ObjectEditor";
			this.Size = new System.Drawing.Size(640, 408);
			this.Enter += new System.EventHandler(this.ObjectEditor_Enter);
			this.tabControl.ResumeLayout(false);
			this.sourceTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.webBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region IEditor Members

		public IList CustomVerbs
		{
			get
			{
				return null;
			}
		}

		public Image GetVerbImage(EditorVerb verb)
		{
			return null;
		}

		public bool CanExecuteVerb(EditorVerb verb)
		{
			return false;
		}

		public void ExecuteVerb(EditorVerb verb)
		{
		}

		public bool HasUnpersistedChanges
		{
			get
			{
				return false;
			}
		}

		public void SelectLine(int line)
		{
		}

		public void Persist()
		{
		}

		#endregion

		private void tabControl_TabIndexChanged(object sender, System.EventArgs e)
		{
		}

		#region IEditor Members
		public String Filename
		{
			get
			{
				return filename;
			}
			set
			{
				// A path that does not exist is ignored, leaving the current file, object and tabs
				// as they were.
				if (File.Exists(value))
				{
					if (fileObject!=null)
					{
						if (fileObject.GetType().GetInterface("IDisposable")!=null)
						{
							((IDisposable)fileObject).Dispose();
						}
						fileObject=null;
						GC.Collect();
					}
					filename = value;
					// If this returns null, the designer tab is left as it was, but the grid is
					// cleared and the browser still shows the file.
					fileObject=HotKeysLib.LaxSerialization.LaxDeserialize(Filename);
					//open designer!

					if (fileObject!=null)
					{
						// Inherited attributes count, and only the first one found chooses the
						// designer type.
						object[] attrs = fileObject.GetType().GetCustomAttributes(typeof(ObjectDesignerAttribute),true);
						if (attrs.Length>0)
						{
							if (!tabControl.TabPages.Contains(designerTab))
							{
								tabControl.TabPages.Add(designerTab);
							}
							Type t = ((ObjectDesignerAttribute)attrs[0]).DesignerType;
							// A current designer of a different type is detached and cached under
							// its own type; one of the same type stays in place and is reused.
							if (designerControl !=null && designerControl.GetType()!=t
								&& designerTab.Controls.Contains((Control)designerControl))
							{
								designerControl.IsActiveDesigner=false;
								designerTab.Controls.Remove((Control)designerControl);
								if (!cachedControls.ContainsValue(designerControl))
								{
									cachedControls.Add(designerControl.GetType(),designerControl);
								}
								designerControl = null;
							}
							if (designerControl==null)
							{
								// A Hashtable lookup with a missing key yields null, which falls
								// through to creating a new designer with its parameterless
								// constructor.
								designerControl = (IObjectDesigner)cachedControls[t];
							}
							if (designerControl == null)
							{
								designerControl = (IObjectDesigner)Activator.CreateInstance(t);
							}
							designerControl.IsActiveDesigner=true;
							if (!designerTab.Controls.Contains((Control)designerControl))
							{
								designerTab.Controls.Add((Control)designerControl);
								((Control)designerControl).Dock = DockStyle.Fill;
							}
							tabControl.SelectedTab=designerTab;
							designerControl.SelectedObject=fileObject;
							designerControl.Redraw();
						}
						else
						{
							// No designer attribute: hide the Designer tab and mark any existing
							// designer inactive, but keep it for later reuse.
							if (tabControl.TabPages.Contains(designerTab))
							{
								tabControl.TabPages.Remove(designerTab);
							}
							if (designerControl!=null)
							{
								designerControl.IsActiveDesigner=false;
							}
						}
					}

					if (propertyGrid!=null)
					{
						propertyGrid.SelectedObject=fileObject;
					}

					// The browser renders the file itself, and the Source tab takes the file's
					// name as its caption.
					webBrowser.Navigate(filename);
					sourceTabPage.Text = Path.GetFileName(filename);
				}
			}
		}

		public void SelectText(int line, int startColumn, int endColumn)
		{
		}

		private EventHandler OnChangeDel;
		public event EventHandler OnChange
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				OnChangeDel+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				OnChangeDel-=value;
			}
		}

		private EventHandler OnBeforePersistDel;
		public event EventHandler OnBeforePersist
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				OnBeforePersistDel+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				OnBeforePersistDel-=value;
			}
		}

		private EventHandler OnPersistDel;
		public event EventHandler OnPersist
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				OnPersistDel+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				OnPersistDel-=value;
			}
		}

		public System.Windows.Forms.PropertyGrid PropertyGrid
		{
			get
			{
				return propertyGrid;
			}
			set
			{
				// Handlers attached here are detached again in Dispose.
				propertyGrid=value;
				propertyGrid.SelectedObjectsChanged+=new EventHandler(propertyGrid_SelectedObjectsChanged);
				propertyGrid.PropertyValueChanged+=new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
			}
		}

		private void propertyGrid_SelectedObjectsChanged(object sender, EventArgs e)
		{
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// The grid is shared, so only edits to this editor's own object are saved; edits to
			// another editor's object are ignored here.
			if (propertyGrid.SelectedObject==fileObject)
			{
				LaxSerialization.LaxSerialize(fileObject, filename, false);
				// Reloads the browser so the Source tab shows the content just written.
				webBrowser.Refresh2();
				if (designerControl!=null)
				{
					designerControl.Redraw();
				}
			}
		}
		#endregion

		/// <summary>
		/// When this editor gains focus, it points the shared grid back at its own object.
		/// </summary>
		private void ObjectEditor_Enter(object sender, System.EventArgs e)
		{
			if (propertyGrid!=null&&propertyGrid.SelectedObject!=fileObject)
			{
				propertyGrid.SelectedObject=fileObject;
			}
		}
	}
}
