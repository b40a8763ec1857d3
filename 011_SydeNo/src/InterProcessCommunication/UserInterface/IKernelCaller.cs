/*
 * Disposable contract that starts a calculation for a numbered service object.
 */
using System;

namespace SydeNo.InterProcessCommunication.UserInterface;

public interface IKernelCaller : IDisposable
{
    void StartCalculation(int serviceNumber, IKernelCallerService service);
}
