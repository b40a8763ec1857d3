namespace SydeNo.InterProcessCommunication.UserInterface;

/// <summary>
/// Defines the requirements of an object containing user input and kernel output to interact with the kernel.
/// </summary>
/// <typeparam name="TInput"> The user Inputs from the User interface.</typeparam>
/// <typeparam name="TOutput"> The output produced by the kernel.</typeparam>
public interface IKernelCallerService<TInput, TOutput> : IKernelCallerService
where TInput : class
where TOutput : class
{
    /// <summary>
    /// Result read back from the kernel after the calculation.
    /// </summary>
    TOutput Output { get; }
}
