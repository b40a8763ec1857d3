using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services;

/// <summary>
/// Marker of the kernel service for the module 1 of a rectangular wall, steel sections per level (service 1).
/// </summary>
public interface IModule1RectangularService : IKernelService {
}
