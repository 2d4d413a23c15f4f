namespace Dorroza.Application.Status;

internal interface IApplicationErrorServiceInternal : IApplicationErrorService
{
    void AddError(ErrorType type, string message);

    void Start();

    void Stop();
}
