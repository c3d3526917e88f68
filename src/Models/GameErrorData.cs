using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Данные об ошибке в игре
    /// </summary>
    public class GameErrorData
    {
        
        /// <summary>
        /// Тип ошибки
        /// </summary>
        public LogType ErrorType;
        
        
        /// <summary>
        /// Сообщение
        /// </summary>
        public string Condition;
        
        
        /// <summary>
        /// Строка исключения
        /// </summary>
        public string StackTrace;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="logType">Тип ошибки</param>
        /// <param name="condition">Основное сообщение</param>
        /// <param name="stackTrace">Строка исключения</param>
        public GameErrorData(LogType logType, string condition, string stackTrace)
        {
            ErrorType = logType;
            Condition = condition;
            StackTrace = stackTrace;
        }
    }
}
