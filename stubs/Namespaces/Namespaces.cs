// Stand-in for namespaces that src/ files import and use nothing from: a namespace needs a type to exist.
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class Placeholder { } } // anti-cheat value types plug-in
namespace Cruise { internal static class Placeholder { } } // an outside library TutorialManager imports
namespace Mobage.Unity.Inventory { internal static class Placeholder { } } // platform SDK: item inventory
namespace Mobage.WebPlatform { internal static class Placeholder { } } // platform SDK: web platform
namespace Mobage.Commons.Model { internal static class Placeholder { } } // platform SDK: shared models
namespace MobageUnity { internal static class Placeholder { } } // platform SDK: engine bridge
namespace GREE.Mobage { internal static class Placeholder { } } // platform SDK: its owner's namespace
