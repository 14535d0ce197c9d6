namespace Quavazo.Data
{
    /// <summary>
    /// 易实现的泛型单件模式
    /// 调用：
    /// Test t=SingletonProvider&lt;Test&gt;.Instance;
    /// </summary>
    /// <typeparam name="T">要创建的单件类</typeparam>
    public class SingletonProvider<T> where T : new()
    {
        private SingletonProvider()
        {
        }

        /// <summary> 
        /// 单件类实例
        /// </summary> 
        public static T Instance
        {
            get
            {
                // The nested class's static constructor runs on first access, so each T gets one
                // instance, created lazily.
                return SingletonCreator.Instance;
            }
        }

        /// <summary>
        /// 记录唯一实例的类
        /// </summary>
        private class SingletonCreator
        {
            /// <summary>
            /// 唯一实例
            /// </summary>
            internal static readonly T Instance;

            /// <summary>
            /// 创建唯一实例
            /// </summary>
            static SingletonCreator()
            {
                // default(T) is null only for reference types, so only those are built with new
                // T(). A value type's default already equals new T().
                Instance = (null == default(T))
                               ? new T()
                               : default(T);
            }
        }
    }
}
