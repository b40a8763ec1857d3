using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services;

/// <summary>
/// Marker of the kernel service for the design of sections, one result per load (services 3 and 7).
/// </summary>
public interface ICircularCalculatorService : IKernelService {
}
