using SydeNo.InterProcessCommunication.Kernel;

namespace KernelScage.Services;

/// <summary>
/// Marker of the kernel service for the steel sheet pile checks, one per load case (service 8).
/// </summary>
public interface ISteelSheetPileCalculatorService : IKernelService {
}
