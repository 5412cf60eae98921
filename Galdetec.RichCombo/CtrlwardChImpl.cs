/*
 * Stores one name and writes it to, or reads it from, the "name" attribute of a "cw" XML element,
 * so Save followed by Load keeps the name.
 */
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●符号。
/// </summary>
public class CtrlwardChImpl
{
	private string name_;

	public CtrlwardChImpl(	)
	{
		Name=("");
	}

	public void Save( XmlElement spanElm, XmlDocument doc )
	{
		XmlElement		chElm=doc.CreateElement("cw");
		chElm.SetAttribute( "name" , Name );
		spanElm.AppendChild(chElm);
	}

	public void Load( XmlElement cwElm )
	{
		// GetAttribute returns an empty string when the attribute is absent, the same value the
		// constructor starts with.
		Name=( cwElm.GetAttribute("name") );
	}

	public string Name
	{
		get{ return name_; }
		set{ name_ = value; }
	}
}
}
