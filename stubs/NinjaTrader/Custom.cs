// A plain stand-in of the NinjaTrader 8 platform (not the platform itself): the resource type that property
// names are looked up in. It holds no entries, so the property grid shows each name as it is written.
namespace NinjaTrader.Custom
{
	/// <summary>
	/// The platform's table of localised property names.
	/// </summary>
	public class Resource
	{
	}
}
