namespace SydeNo.InterProcessCommunication.Kernel;

/// <summary>
/// A kernel service that computes an output of type TOutput from an input of type TInput.
/// </summary>
public interface IKernelService<TInput, TOutput> : IKernelService
    where TInput : class
    where TOutput : class
{
    /// <summary>
    /// Computes the result of the calculation for the given input.
    /// </summary>
    TOutput GetResult(TInput input);
}
