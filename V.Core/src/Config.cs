namespace V.Core
{
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.IO;
	using Lang;
	using UndoRedo;
	using System.ComponentModel;
	using System.Xml.Serialization;


/// <summary>
/// Configurazione globale di Vitiate.
/// </summary>
public class Config
{
	/// <summary>
	/// The static constructor makes the singleton before configGlobal can be read; any later
	/// construction replaces it.
	/// </summary>
	static Config() {new Config();}
	/// <summary>
	/// Singleton globale di Config.
	/// </summary>
	static private Config m_configGlobal = null;
	/// <summary>
	/// Singleton globale di Config.
	/// </summary>
	[Browsable(false)]
	[XmlIgnore]
	static public Config configGlobal {get {return m_configGlobal;}}
	//Implementazione ChangePath per collegare tutti Document alla stessa directory.
	public event EventHandler ChangePath;
	public void OnChangePath() {if (ChangePath != null) ChangePath(this, EventArgs.Empty);}
	/// <summary>
	/// Directory di Solutions
	/// </summary>
	private string m_mySolutionsPath = System.IO.Path.Combine(Application.StartupPath, @"My Solutions");
	/// <summary>
	/// Attribute help path 
	/// </summary>
	private string m_helpPath = System.IO.Path.Combine(Application.StartupPath, @"Help");
	/// <summary>
	/// Attribute shapes path 
	/// </summary>
	private string m_shapesPath = System.IO.Path.Combine(Application.StartupPath, @"Shapes");
	/// <summary>
	/// Attribute root path .
	/// </summary>
	private string m_rootPath = Application.StartupPath;

	/// <summary>
	/// Costruttore.
	/// </summary>
	public Config() {m_configGlobal = this;}
	/// <summary>
	/// Destructor.
	/// </summary>
	~Config()
	{Trace.WriteLine(this.GetType(), "destruct");}

	/// <summary>
	/// Linguaggio in uso.
	/// </summary>
	[Browsable(true)]
	[XmlElement("Language")]
	[MergableProperty(true)]
	public string language
	{get {return Language.languageGlobal.path;}
	set {Language.languageGlobal.path = value;}}
	/// <summary>
	/// Undo/Redo globale.
	/// </summary>
	[Browsable(true)]
	[XmlElement("Hold")]
	[MergableProperty(false)]
	public Hold hold
	{get {return Hold.holdGlobal; } set{ }}
	/// <summary>
	/// Tema.
	/// </summary>
	[Browsable(true)]
	[XmlElement("Theme")]
	[MergableProperty(false)]
	public Theme theme
	{get {return Theme.themeGlobal;} set{}}
	/// <summary>
	/// Directory di Mysolutions.
	/// </summary>
	[Browsable(true)]
	[XmlIgnore]
	[MergableProperty(false)]
	public string mySolutionsPath
	{
		get
		{
			// The folder is created on read; a failure is only logged, and the path is still
			// returned.
			try
			{if (!Directory.Exists(m_mySolutionsPath)) Directory.CreateDirectory(m_mySolutionsPath);}
			catch (Exception e) {Console.Error.WriteLine(e);} return m_mySolutionsPath;
		}
		set
		{
			if (m_mySolutionsPath == value) return;
			m_mySolutionsPath = value;
			OnChangePath();
		}
	}
	/// <summary>
	/// Help path. It corresponds to the relative path of the path definition.
	/// </summary>
	[Browsable(true)]
	[XmlIgnore]
	[MergableProperty(false)]
	public string helpPath
	{
	    get
	    {
			try
			{if (!Directory.Exists(m_helpPath)) Directory.CreateDirectory(m_helpPath);}
			catch (Exception e) {Console.Error.WriteLine(e);} return m_helpPath;
		}
	}
	/// <summary>
	/// Shapes path. It corresponds to the relative path of the path definition.
	/// </summary>
	[Browsable(true)]
	[XmlIgnore]
	[MergableProperty(false)]
	public string shapesPath
	{get {return m_shapesPath;}}
	/// <summary>
	/// Root path: Application.StartupPath.
	/// </summary>
	[Browsable(true)]
	[XmlIgnore]
	[MergableProperty(false)]
	public string rootPath
	{get {return m_rootPath;}}
	/// <summary>
	/// Proprietà relativa a MySolutionsPath da usare col serializzatore.
	/// </summary>
	[Browsable(false)]
	[XmlElement("MySolutionsPath")]
	public string XMLmySolutionsPath
	{set {mySolutionsPath = File.Exists(value) ? value : Path.Combine(Application.StartupPath, value);}
	// The startup prefix is removed, so it is saved relative when it lies under the startup
	// folder; the case is kept, so the path resolves on a case-sensitive file system.
	get {return mySolutionsPath
        .Replace(Application.StartupPath + Path.DirectorySeparatorChar, "");}}
}
}
