using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services;

/// <summary>
/// Marker of the kernel service for the module 2, the rectangular cage checks (service 2).
/// </summary>
public interface IModule2RectangularService : IKernelService {
}
