/*
 * Namespaces that the daily reward and daily challenge files name in a using, holding no type yet.
 */
namespace TalraTia.Tech.Utils { }
namespace TalraTia.Tool.Rewards { }
namespace TalraTia.Tool.Utilities { }
