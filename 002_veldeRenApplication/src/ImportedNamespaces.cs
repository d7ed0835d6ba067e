// Namespaces that files of other parts import, though none of their types is used and no type is declared in them.
namespace veldeRen.Application.Common.Enums { }
namespace veldeRen.Application.Common.Models { }
namespace veldeRen.Application.Common.Statics.VeldeRenCRPTransfer { }
namespace veldeRen.Application.Contracts.Database.Repository { }
namespace veldeRen.Application.Features.Logs.Commands { }
namespace veldeRen.Application.Interfaces { }
