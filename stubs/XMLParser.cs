// Stand-in for the XMLParser helper (XMLParser, XMLNode), which is not here; parsing hands on to
// System.Xml. A path reads name>index>name...: "data>0>stage" is the stage children of the first
// data, and a path that ends in _text gives that element's text, or null where it is missing.
using System.Collections.Generic;
using System.Xml;

public class XMLParser {
	
	public XMLNode Parse (string content) {
		XmlDocument document = new XmlDocument();
		document.LoadXml(content);
		return new XMLNode(document);
	}
}

public class XMLNode {
	
	private XmlNode node;
	
	public XMLNode (XmlNode node) {
		this.node = node;
	}
	
	private object Walk (string path) {
		string[] parts = path.Split('>');
		XmlNode current = node;
		for (int i = 0; i < parts.Length; i += 2) {
			if (parts[i] == "_text") {
				return current.InnerText;
			}
			List<XMLNode> found = new List<XMLNode>();
			foreach (XmlNode child in current.ChildNodes) {
				if (child.Name == parts[i]) {
					found.Add(new XMLNode(child));
				}
			}
			if (i + 1 == parts.Length) {
				return found;
			}
			int index = int.Parse(parts[i + 1]);
			if (index >= found.Count) {
				return null;
			}
			current = found[index].node;
		}
		return null;
	}
	
	public List<XMLNode> GetNodeList (string path) {
		return Walk(path) as List<XMLNode>;
	}
	
	public string GetValue (string path) {
		return Walk(path) as string;
	}
}
