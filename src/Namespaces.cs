/*
 * Namespaces that files name in a using but that hold no type of their own yet.
 */
namespace __START__ { }
namespace TalroDor.Internal.Utils { }
namespace TalroDor.Internal.Analytics { }
namespace TalroDor.Internal.Exceptions { }
namespace TalroDor.Internal.Particle { }
namespace TalroDor.DrawClimber.Systems { }
namespace TalraTia.RoomLevel { }
namespace Tool.Shop { }
namespace TalroDor.Internal.Settings.Engine { }
namespace TalroDor.Internal.Settings.Game { }
namespace TalroDor.Internal.Money { }
namespace TalroDor.Internal.Audio { }
namespace TalroDor.Internal.Events { }
