/*
 * Contract for getting ILogger instances by generic type, context object, Type or string key
 * (default "APP"), and for shutting logging down.
 */
namespace DRAREREX.Framework.BaseUtils.Logging {
    
    using System;
    

    public interface ILoggerFactoryAdapter {
        
        ILogger GetLogger<T>();
        
        ILogger GetLogger<T>(T context);
        
        ILogger GetLogger(Type type);
        
        ILogger GetLogger(string key = "APP");

        /// <summary>
        /// 关闭日志，清理资源等
        /// </summary>
        void Shutdown();
    }
}
