/*
 * Wraps the log4net ILog of one type; most members forward straight to it, while TraceFormat goes
 * through the underlying ILogger to log at Level.Trace, for which ILog has no method.
 */
using System;
using log4net;
using log4net.Core;

namespace Brimeto.GNSSDirect.Internal
{
    /// <summary>
    /// The log4net logger of a type, with log4net's Trace level added to the members used here.
    /// </summary>
    internal sealed class Log
    {
        private readonly ILog _log;

        private Log(ILog log)
        {
            _log = log;
        }

        public static Log Instance(object owner)
        {
            return Instance(owner.GetType());
        }

        public static Log Instance(Type type)
        {
            return new Log(LogManager.GetLogger(type));
        }

        public static Log Instance<T>()
        {
            return Instance(typeof(T));
        }

        public static Log Instance<T>(T owner)
        {
            // Uses the static type T, so an owner held in a variable of a base or interface type
            // gets that type's logger, unlike Instance(object), which uses the runtime type.
            return Instance(typeof(T));
        }

        public bool IsTraceEnabled
        {
            get { return _log.Logger.IsEnabledFor(Level.Trace); }
        }

        public void TraceFormat(string format, params object[] args)
        {
            // Checked first so the message is only formatted when Trace is enabled.
            if (IsTraceEnabled)
            {
                // typeof(Log) is given as the caller boundary, so log4net reports the location
                // that called this wrapper rather than a line inside it.
                _log.Logger.Log(typeof(Log), Level.Trace, string.Format(format, args), null);
            }
        }

        public void Debug(object message)
        {
            _log.Debug(message);
        }

        public void DebugFormat(string format, params object[] args)
        {
            _log.DebugFormat(format, args);
        }

        public void InfoFormat(string format, params object[] args)
        {
            _log.InfoFormat(format, args);
        }

        public void Warn(object message)
        {
            _log.Warn(message);
        }

        public void Error(object message)
        {
            _log.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            _log.Error(message, exception);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            _log.ErrorFormat(format, args);
        }
    }
}
