/*
 * Namespaces that files name in a using but that hold no type of their own yet.
 */
namespace TalraTia.Tech { }
namespace TalroDor.Internal.UI { }
namespace __START__ { }
