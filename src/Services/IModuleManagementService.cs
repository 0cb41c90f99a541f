namespace MelnoLia.Core.Services;

/// <summary>
/// Service through which layouts reach the host's module management. Layouts only take it from
/// the container; applications with modules register their own implementation.
/// </summary>
public interface IModuleManagementService
{
}
