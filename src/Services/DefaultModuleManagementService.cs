namespace MelnoLia.Core.Services;

/// <summary>
/// Default module management service for hosts without modules.
/// Applications should register their own IModuleManagementService implementation.
/// </summary>
internal class DefaultModuleManagementService : IModuleManagementService
{
}
