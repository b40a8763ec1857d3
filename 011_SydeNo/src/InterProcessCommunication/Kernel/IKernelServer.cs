/*
 * Server contract with a single parameterless Start method and no result.
 */
namespace SydeNo.InterProcessCommunication.Kernel;

public interface IKernelServer
{
    void Start();
}
