/*
 * Builds file URLs for weapon body and card resources. Every overload reduces its argument to a
 * weapon id, which NumberUtil.StepDegits formats to four digits. The result is joined to the
 * resource path of the RootManager, which is cached in a static field.
 */
using UnityEngine;

public class WWWPath
{
	public static RootManager root;
	
	public static string body( int weaponID )
	{
		return _body( weaponID );
	}
	
	public static string body( WeaponPocketData p )
	{
		return _body( p.weaponId );
	}
	
	public static string body( WeaponData w )
	{
		return _body( w.id );
	}
	
	private static string _body( int num )
	{
		// The scene lookup runs only while root is null, so a RootManager assigned to root
		// beforehand is used as is.
		if( root == null ) root = GameObject.Find( "RootManager" ).GetComponent<RootManager>();
		
		num =  num;
		string path = "/weapons/body_" + NumberUtil.StepDegits( num, 4 ) + ".bin";
		return "file://" + root.api.resourcePath + path;
	}
	
	public static string card( int weaponID )
	{
		return _card( weaponID );
	}
	
	public static string card( WeaponPocketData p )
	{
		return _card( p.weaponId );
	}
	
	public static string card( WeaponData w )
	{
		return _card( w.id );
	}
	
	private static string _card( int num )
	{
		if( root == null ) root = GameObject.Find( "RootManager" ).GetComponent<RootManager>();
		
		num =  num;
		// Card paths follow the same layout as body paths, with a card_ prefix instead of body_.
		string path = "/weapons/card_" + NumberUtil.StepDegits( num, 4 ) + ".bin";
		return "file://" + root.api.resourcePath + path;
	}
}
