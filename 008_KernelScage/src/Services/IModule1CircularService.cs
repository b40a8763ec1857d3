using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services;

/// <summary>
/// Marker of the kernel service for the module 1 of a circular pile (service 4).
/// </summary>
public interface IModule1CircularService : IKernelService {
}
