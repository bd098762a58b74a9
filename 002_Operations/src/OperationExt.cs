using Operations;
using Operations.Logger;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

public static class OperationExt
{
    #region Helper
    /// <summary>
    /// Wraps each extra argument in square brackets and joins them with spaces after a colon, so
    /// "Load" with args 5 and "x" becomes "Load: [5] [x]". An empty args array returns the name
    /// unchanged, with no trailing colon.
    /// </summary>
    private static string AddParamsToMethodName(string name, params object[] args)
    {
        return args.Any() ? $"{name}: {String.Join(" ", args.Select(item => $"[{item}]"))}" : name;
    }
    #endregion

    #region Operation create
    /// <summary>
    /// Название метода получается из параметра methodName, который забивается автоматически путём определения вызывающего метода
    /// </summary>
    /// <param name="itemsCount">Количество обработанных элементов в рамках всей операции</param>
    /// <param name="reportLogMode">Отправлять ли отчёт в лог в области using при создании и закрытии</param>
    /// <param name="logLevel">Уровень логирования</param>
    /// <param name="log">Лог, в который будет писаться информация</param>
    /// <param name="delayedPublish">Если указано, то сообщение будет будет направлено в лог только после окончания операции. В противном случае будет направлено сразу-же в момент создания операции</param>
    /// <param name="args">Дополнительные производственные параметры метода</param>
    /// <param name="methodName">Can be omitted and automatically filled using MethodName</param>
    public static Operation Operation(this object owner, long itemsCount = 0, [CallerMemberName]string methodName = null, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        // The caller's member name is filled by the compiler, so null here means the caller passed
        // null explicitly rather than leaving the argument out.
        if (methodName == null)
            throw new ArgumentNullException(nameof(methodName));
        
        // Args are folded into the name here, and the named overload is then called without them,
        // so they are appended exactly once.
        methodName = AddParamsToMethodName(methodName, args);
        return owner.Operation(methodName, itemsCount, reportLogMode, logLevel, log, delayedPublish);
    }
    public static Operation Operation(this object owner, string name,     long itemsCount = 0, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        // The log is resolved before the Operation is built, because GetLog also makes an
        // Operation owner the current operation.
        log = GetLog(owner, log);
        name = AddParamsToMethodName(name, args);
        // Settings.GetMessage builds the final message from the owner and the decorated name, and
        // that message is the one the new Operation carries.
        return new Operation(global::Operations.Operation.Settings.GetMessage(owner, name) , itemsCount, reportLogMode, logLevel, log, delayedPublish);
    }
    #endregion

    #region Void
    /// <summary>
    /// Название метода получается из параметра methodName, который забивается автоматически путём определения вызывающего метода.
    /// </summary>
    /// <param name="itemsCount">Количество обработанных элементов в рамках всей операции</param>
    /// <param name="reportLogMode">Отправлять ли отчёт в лог в области using при создании и закрытии</param>
    /// <param name="logLevel">Уровень логирования</param>
    /// <param name="log">Лог, в который будет писаться информация</param>
    /// <param name="delayedPublish">Если указано, то сообщение будет будет направлено в лог только после окончания операции. В противном случае будет направлено сразу-же в момент создания операции</param>
    /// <param name="args">Дополнительные производственные параметры метода</param>
    /// <param name="methodName">Can be omitted and automatically filled using MethodName</param>
    public static void Operation(this object owner, Action operation, long itemsCount = 0, [CallerMemberName]string methodName = null, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        // The explicit null check keeps a passed-in null from reaching AddParamsToMethodName and
        // being logged as an empty name.
        if (methodName == null)
            throw new ArgumentNullException(nameof(methodName));
        
        methodName = AddParamsToMethodName(methodName, args);
        // Passing the method name positionally selects the overload that takes the name first,
        // which does the actual logging work.
        owner.Operation(methodName, operation, itemsCount, reportLogMode, logLevel, log, delayedPublish);
    }
    public static void Operation(this object owner, string name, Action operation,    long itemsCount = 0, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        // Log lookup order: the explicit log, then the owner's own log when it implements ILogged,
        // then the log from Settings.
        log = GetLog(owner, log);
        name = AddParamsToMethodName(name, args);
        // Disposing the operation at the end of the using block reports its finish according to
        // reportLogMode. This happens on both success and failure.
        using (var o = new Operation(global::Operations.Operation.Settings.GetMessage(owner, name), itemsCount, reportLogMode, logLevel, log, delayedPublish))
        {
            try
            {
                operation.Invoke();
            }
            catch (Exception ex)
            {
                // The failure is recorded on the operation before disposal, so the error is logged
                // inside the operation's scope. The text uses the delegate's ToString, which is
                // usually just its type name.
                o.Error(ex, $"Error during '{operation}'");
                // A bare throw keeps the original stack trace, and the caller still sees the
                // exception after it has been logged.
                throw;
            }
        }
    }
    #endregion

    #region T
    /// <summary>
    /// Название метода получается из параметра methodName, который забивается автоматически путём определения вызывающего метода.
    /// </summary>
    /// <param name="itemsCount">Количество обработанных элементов в рамках всей операции</param>
    /// <param name="reportLogMode">Отправлять ли отчёт в лог в области using при создании и закрытии</param>
    /// <param name="logLevel">Уровень логирования</param>
    /// <param name="log">Лог, в который будет писаться информация</param>
    /// <param name="delayedPublish">Если указано, то сообщение будет будет направлено в лог только после окончания операции. В противном случае будет направлено сразу-же в момент создания операции</param>
    /// <param name="args">Дополнительные производственные параметры метода</param>
    /// <param name="methodName">Can be omitted and automatically filled using MethodName</param>
    public static T Operation<T>(this object owner, Func<T> operation, long itemsCount = 0, [CallerMemberName]string methodName = null, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        if (methodName == null)
            throw new ArgumentNullException(nameof(methodName));
        
        methodName = AddParamsToMethodName(methodName, args);
        return owner.Operation(methodName, operation, itemsCount, reportLogMode, logLevel, log, delayedPublish);
    }
    public static T Operation<T>(this object owner, string name, Func<T> operation, long itemsCount = 0, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        log = GetLog(owner, log);
        name = AddParamsToMethodName(name, args);
        using (var o = new Operation(global::Operations.Operation.Settings.GetMessage(owner, name), itemsCount, reportLogMode, logLevel, log, delayedPublish))
        {
            try
            {
                // Returning from inside the using block still disposes the operation before the
                // value reaches the caller.
                return operation.Invoke();
            }
            catch (Exception ex)
            {
                o.Error(ex, $"Error during '{operation}'");
                throw;
            }
        }
    }
    #endregion

    #region Void with Operation
    /// <summary>
    /// Название метода получается из параметра methodName, который забивается автоматически путём определения вызывающего метода
    /// </summary>
    /// <param name="itemsCount">Количество обработанных элементов в рамках всей операции</param>
    /// <param name="reportLogMode">Отправлять ли отчёт в лог в области using при создании и закрытии</param>
    /// <param name="logLevel">Уровень логирования</param>
    /// <param name="log">Лог, в который будет писаться информация</param>
    /// <param name="delayedPublish">Если указано, то сообщение будет будет направлено в лог только после окончания операции. В противном случае будет направлено сразу-же в момент создания операции</param>
    /// <param name="args">Дополнительные производственные параметры метода</param>
    /// <param name="methodName">Can be omitted and automatically filled using MethodName</param>
    public static void Operation(this object owner, Action<Operation> operation, long itemsCount = 0, [CallerMemberName]string methodName = null, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        if (methodName == null)
            throw new ArgumentNullException(nameof(methodName));
        
        methodName = AddParamsToMethodName(methodName, args);
        owner.Operation(methodName, operation, itemsCount, reportLogMode, logLevel, log, delayedPublish);
    }
    public static void Operation(this object owner, string name, Action<Operation> operation,    long itemsCount = 0, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        log = GetLog(owner, log);
        name = AddParamsToMethodName(name, args);
        using (var o = new Operation(global::Operations.Operation.Settings.GetMessage(owner, name), itemsCount, reportLogMode, logLevel, log, delayedPublish))
        {
            try
            {
                // The running Operation is handed to the delegate so it can log or report progress
                // within the same scope.
                operation.Invoke(o);
            }
            catch (Exception ex)
            {
                o.Error(ex, $"Error during '{operation}'");
                throw;
            }
        }
    }
    #endregion

    #region T with Operation
    /// <summary>
    /// Название метода получается из параметра methodName, который забивается автоматически путём определения вызывающего метода
    /// </summary>
    /// <param name="itemsCount">Количество обработанных элементов в рамках всей операции</param>
    /// <param name="reportLogMode">Отправлять ли отчёт в лог в области using при создании и закрытии</param>
    /// <param name="logLevel">Уровень логирования</param>
    /// <param name="log">Лог, в который будет писаться информация</param>
    /// <param name="delayedPublish">Если указано, то сообщение будет будет направлено в лог только после окончания операции. В противном случае будет направлено сразу-же в момент создания операции</param>
    /// <param name="args">Дополнительные производственные параметры метода</param>
    /// <param name="methodName">Can be omitted and automatically filled using MethodName</param>
    public static T Operation<T>(this object owner, Func<Operation, T> operation, long itemsCount = 0, [CallerMemberName]string methodName = null, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        if (methodName == null)
            throw new ArgumentNullException(nameof(methodName));
        
        methodName = AddParamsToMethodName(methodName, args);
        return owner.Operation(methodName, operation, itemsCount, reportLogMode, logLevel, log, delayedPublish);
    }
    public static T Operation<T>(this object owner, string name, Func<Operation, T> operation, long itemsCount = 0, ReportLogModes reportLogMode = ReportLogModes.StartAndFinish, LogLevel logLevel = global::Operations.Logger.LogLevel.Info, ILog log = null, bool delayedPublish = false, params object[] args)
    {
        log = GetLog(owner, log);
        name = AddParamsToMethodName(name, args);
        using (var o = new Operation(global::Operations.Operation.Settings.GetMessage(owner, name), itemsCount, reportLogMode, logLevel, log, delayedPublish))
        {
            try
            {
                // As with the void form, the Operation is passed in and is disposed after the
                // result is produced.
                return operation.Invoke(o);
            }
            catch (Exception ex)
            {
                o.Error(ex, $"Error during '{operation}'");
                throw;
            }
        }
    }
    #endregion

    #region Logger
    private static ILog GetLog(object owner, ILog log)
    {            
        // This is a side effect: using an Operation as the owner makes it Operation.Current, even
        // when an explicit log is supplied.
        if (owner is Operation o)
            global::Operations.Operation.Current = o;

        // The null-conditional access covers both owners that are not ILogged and ILogged owners
        // whose Log is null.
        return log ?? (owner as ILogged)?.Log ?? global::Operations.Operation.Settings.GetLog(owner);
    }
    #endregion
}
