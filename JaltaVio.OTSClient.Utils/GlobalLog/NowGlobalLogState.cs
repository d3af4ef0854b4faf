/*
 * Log state labels passed to GlobalLogHelper.WriteGloablLog, numbered from 0 in declaration order;
 * the face detection loops use 启动 at start, 运行中 for progress and 结束 for caught exceptions.
 */
namespace JaltaVio.OTSClient.Utils.GlobalLog
{
    public enum NowGlobalLogState
    {
        独立, 启动, 启动中, 运行中, 结束中, 结束,
        进行中, Read, End, Begin, Variable, StartLoad, Log, EndLoad, NowCreateEnter, NowCreateRun, NowCreateOutRun, start, end, INFO, DEBUG, ERROR, 流程节点, ADD_BEFORE, ADD_LOADED, 方法开始加载, 方法中, 方法运行结束, 方法参数, 开始, ExecStart, ExecEnd, ExecUnderway, 过程正常, Enter, Out, Running, Info, Error, OTSService, Start, 操作日志, 暂时的执行阶段, 重要性能日志, Trace, Step, E, 运行结束, 错误, 业务层方法开始执行, 业务层方法执行过程中, 业务层方法运行结果, StartEngine, EndEngine, Run, LogScreen, Debug, BusinessStart, BusinessEnd
    }
}
