/*
 * Declares an empty internal interface in Newtonsoft.Json's converters namespace.
 */
namespace Newtonsoft.Json.Converters
{
	internal interface IXmlNode
	{
	}
}
