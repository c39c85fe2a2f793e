// The game's own namespaces that files import but that hold none of the game's classes yet.
namespace Alsanor.Futurama.Config { }
namespace Alsanor.Futurama.Extensions { }
namespace Alsanor.Futurama.I18n { }
namespace Alsanor.Futurama.Model { }
namespace Alsanor.Futurama.Parser { }
namespace Alsanor.Futurama.Purchase { }
namespace Alsanor.Futurama.Services.Loading { }
namespace Alsanor.Futurama.Services.Metagame.Levels { }
namespace Alsanor.Futurama.Services.UI { }
namespace Alsanor.Futurama.Signals.Game.Boss_Battle { }
namespace Alsanor.Futurama.Signals.UI { }
namespace Alsanor.Futurama.Signals.User { }
namespace Alsanor.Futurama.SpaceChase.Commands.User { }
namespace Alsanor.Futurama.TinyMix { }
namespace Alsanor.Futurama.UI { }
namespace Alsanor.Futurama.View { }
namespace Alsanor.Solvovio.Services { }
