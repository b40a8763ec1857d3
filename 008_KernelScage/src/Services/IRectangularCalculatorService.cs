using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services;

/// <summary>
/// Marker of the kernel service for the design of rectangular sections, one result per design line (service 0).
/// </summary>
public interface IRectangularCalculatorService : IKernelService {
}
