using UnityEngine;

public static class QuameLia_Services {
	
	// Base address the QuameLia service names are appended to ("<WebServiceUrl>quamelia_getweapons").
	// A setting: the host and tests point it at their web-services stand-in.
	public static string WebServiceUrl = "http://services.quamelia.example/";
}
