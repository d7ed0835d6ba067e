// Namespaces that files of this and other parts import, though none of their types is used and no type is declared in them.
namespace veldeRen.Domain.Constants.Common { }
namespace veldeRen.Domain.DTO.Models { }
namespace veldeRen.Domain.Entities.DB.Common { }
namespace veldeRen.Domain.Entities.OldVersion.Flutter { }
namespace veldeRen.Domain.Helpers { }
namespace veldeRen.Domain.Models.Api.Common.Base { }
namespace veldeRen.Domain.Models.Settings { }
