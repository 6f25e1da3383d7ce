/*
 * Builds and parses the XML messages for two advertisement web-service calls and sends requests
 * through the DynadvertDLL object's sendSoapMessage. Each Read method walks the response with a
 * forward-only XmlReader, remembering the last element name so the next text node is credited to
 * it. It returns RETURN_CODE, or internalErrorCode when no such text appears. Reading advertisers
 * also stores the session ID and the list of ad space IDs in static fields shared by the whole
 * process. Both Read methods clear AuthenticationWebServices' return message before they return.
 */
using System.Text;
using System.Collections.Generic;

// Clase que contiene los métodos RequestResponse de los subprocesos de DynAdvert en la rest API WebServices.

public class DynAdvert {
	private static string sessionID = "";
	/// <summary>
	/// Codes that isOK accepts as success; here only 0 counts.
	/// </summary>
	private static readonly int[] okErrorCodes = { 0 };
	
	/// <summary>
	/// Replaced with a new list on every ReadGetAdvertisersResponse call, so it holds only the
	/// latest response's spaces.
	/// </summary>
	private static List<int> adSpaces;

	//Advertisement Management
	public static string WriteGetAdvertisersRequest() {
		return new StringBuilder().ToString();
	}
	
	public static string WriteNotifyViewingsRequest() {
		return new StringBuilder().ToString();
	}

	public static string SendMessage(string request) {
		DynadvertDLL.Dynadvert dynadvert= new DynadvertDLL.Dynadvert();
		return dynadvert.sendSoapMessage(request);
	}
	
	public static int ReadGetAdvertisersResponse(string response) {
		// A response with no RETURN_CODE text keeps this value, and isOK then treats the result as
		// an error.
		int err = AuthenticationWebServices.internalErrorCode;
		
		string label="";
		int idSpace=0;
		adSpaces = new List<int>();
		
		System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(response));
		
		while (reader.Read()) {
			switch (reader.NodeType) {
			case System.Xml.XmlNodeType.Element: // El nodo es un elemento.
				label=reader.Name;
				break;
				
			case System.Xml.XmlNodeType.EndElement:
				// Each closing AD_SPACE_CONFIGURATION adds the last AD_SPACE_ID seen and then
				// resets it, so a configuration without an ID adds 0.
				if (reader.Name=="AD_SPACE_CONFIGURATION") {
					adSpaces.Add(idSpace);
					idSpace=0;
				}
				break;
				
			case System.Xml.XmlNodeType.Text:
				switch (label) {
				case "SESSION_ID":
					sessionID = reader.Value;
					break;

				case "RETURN_CODE":
					// int.Parse throws on non-numeric text, and nothing in this method catches it,
					// so the exception reaches the caller.
					err = int.Parse(reader.Value);
					break;

				case "ADVERTISER_ID":
					int.Parse(reader.Value);
					break;

				case "AD_SPACE_ID":
					idSpace=int.Parse(reader.Value);
					break;
				}
				
				// Clearing the label credits only the first text node after an element's start
				// tag; text that follows a child's closing tag is ignored.
				label="";
				break;
			}
		}
		AuthenticationWebServices.SetReturnMessage("");
		reader.Close();
		
		return err;
	}
	
	public static int ReadNotifyViewingsResponse(string response) {
		int err = AuthenticationWebServices.internalErrorCode;
		
		System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(response));
		
		string label="";
		while (reader.Read()) {
			switch (reader.NodeType) {
			case System.Xml.XmlNodeType.Element: // El nodo es un elemento.
				label=reader.Name;
				break;
				
			case System.Xml.XmlNodeType.Text:
				if (label == "RETURN_CODE") {
					err = int.Parse(reader.Value);
				} 
				label="";
				break;
				
			}
		}
		
		AuthenticationWebServices.SetReturnMessage("");
		reader.Close();
		
		return err;
	}
	
	public static bool isOK(int errorCode) {
		for(int i = 0; i < okErrorCodes.Length; i++) {
			if (okErrorCodes[i] == errorCode) {
				return true;
			}
		}
		
		return false;
	}
}
