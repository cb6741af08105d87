/*
 * Declares the ServiceCore class, which has no members, fields or behaviour.
 */
namespace TORRILIA.ATService.Core;

public class ServiceCore
{
}
