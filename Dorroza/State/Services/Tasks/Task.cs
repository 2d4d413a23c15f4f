/*
 * Base for tasks that turn a request model into a command and report it. ExecuteAsync runs
 * Validate, then Process, which maps the model onto the command, then reports the command.
 * Subclasses rely on this order because they store what Validate finds and read it while mapping.
 */
using Dorroza.State.Commands;
using Dorroza.State.Services.Eventing;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Dorroza.State.Services.Tasks;
public abstract class Task<TModel, TCommand> where TModel : class where TCommand : ICommand, new()
{
    private readonly TCommand _command;
    private readonly ICommandReporter _commandReporter;
    private readonly ILogger _logger;
    private readonly TModel? _model;
    private readonly IServiceProvider _serviceProvider;
    
    protected Task(TModel? model, IServiceProvider serviceProvider, ILogger logger)
    {
        // The command is created once per task, so the instance that is mapped is the one
        // reported.
        _command = new();
        _commandReporter = serviceProvider.GetRequiredService<ICommandReporter>();
        _logger = logger;
        _model = model;
        _serviceProvider = serviceProvider;
    }

    internal TCommand Command => _command;

    protected ILogger Logger => _logger;

    protected TModel? Model => _model;

    public virtual async System.Threading.Tasks.Task ExecuteAsync()
    {
        Validate();
        Process();
        await ReportAsync();
    }

    protected abstract void MapModelToCommand();

    protected virtual void Process()
    {
        MapModelToCommand();
    }

    protected virtual void Validate()
    {
        // The model is registered under RootObjectInstance and the service provider is passed in,
        // so attributes can reach the root model and resolve services. All properties are
        // validated, and only the first error's message is thrown.
        var items = new Dictionary<object, object?> { { "RootObjectInstance", _model } };
        var context = new ValidationContext(_model!, _serviceProvider, items);
        List<ValidationResult> results = [];
        if (!Validator.TryValidateObject(_model!, context, results, true))
            throw new StateException(results.First().ErrorMessage!);
    }

    private async System.Threading.Tasks.Task ReportAsync()
    {
        await _commandReporter.ReportAsync(_command);
    }
}
