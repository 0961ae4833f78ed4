/*
 * Namespaces that files name in a using but that hold no type of their own yet.
 */
namespace TalroDor.Internal.UI { }
namespace __START__ { }
namespace TalroDor.Internal.Utils { }
namespace TalroDor.Internal.Settings.Engine { }
namespace TalroDor.Internal.Settings.Game { }
namespace TalroDor.Internal.Particle { }
