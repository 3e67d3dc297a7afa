/*
 * Resolves assemblies the runtime cannot find by loading them from manifest resources of the
 * assembly that holds this class. Register is called from both AppLauncher's static constructor
 * and Main, and a static flag lets only the first call create an instance. The constructor
 * subscribes OnAssemblyResolve to the current AppDomain's AssemblyResolve event. Each request is
 * reduced to a simple name and loaded from a resource whose name is a fixed prefix plus the Base64
 * MD5 of that name's UTF-16 bytes. Loaded assemblies are cached by simple name, and names that
 * cannot be resolved return null.
 */
using a;
using System;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace EmbeddedAssemblies
{
    /// <summary>
    /// 嵌入程序集加载类
    /// </summary>
    internal class EmbeddedAssemblyLoader
    {
        /// <summary>
        /// 模块哈希表
        /// </summary>
        private System.Collections.Hashtable loadedAssemblies;
        /// <summary>
        /// 是否已加载标志位
        /// </summary>
        private static bool registered;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EmbeddedAssemblyLoader()
        {
            //引用域添加模板验证回调事件
            AppDomain domain = AppDomain.CurrentDomain;
            domain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
        }

        /// <summary>
        /// 加载入口
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Register()
        {
            // Without this guard, each call would add another handler, and each of those handlers
            // would keep its own cache.
            if (!registered)
            {
                registered = true;
                // The instance is not stored; the delegate held by the event keeps it and its
                // cache alive.
                new EmbeddedAssemblyLoader();
            }
        }

        /// <summary>
        /// 引用域回调
        /// </summary>
        /// <param name="sender">发送方</param>
        /// <param name="e">参数项</param>
        /// <returns>解析后的程序集</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs e)
        {
            //确保哈希表对象不为空
            if (loadedAssemblies == null)
            {
                loadedAssemblies = new System.Collections.Hashtable();
            }
            if (loadedAssemblies[GetShortName(e.Name.Trim())] == null)
            {
                try
                {
                    //使用计算机密钥存储
                    System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = true;
                    //类型-哈希MD5计算辅助类
                    System.Security.Cryptography.MD5 md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
                    //字符-模块名（取模块短名称再进行计算）
                    byte[] nameBytes = System.Text.Encoding.Unicode.GetBytes(GetShortName(e.Name.Trim()));
                    //获取嵌入程序结果段名称
                    string resourceName = StringDecoder.ZZjUuhaX4(22810) + Convert.ToBase64String(md5Hasher.ComputeHash(nameBytes));
                    //加载后的程序结果段（由组合命名空间及模块文件名创建）
                    System.IO.Stream stream = typeof(EmbeddedAssemblyLoader).Assembly.GetManifestResourceStream(resourceName);
                    // If no resource has that name, the cache is left unchanged and the lookup
                    // below returns null.
                    if (stream != null)
                    {
                        try
                        {
                            //创建加载后的程序结果段的只读二进制流读取器
                            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                            // Reading starts at the beginning of the stream, and the array is
                            // sized to stream.Length so the whole resource is taken in one Read
                            // call.
                            reader.BaseStream.Position = 0;
                            //将整个结果段形成字节数组
                            byte[] data = new byte[stream.Length];
                            reader.Read(data, 0, data.Length);
                            reader.Close();
                            //加载经转换后的特定模块
                            Assembly assembly = Assembly.Load(data);
                            // The key is the loaded assembly's own simple name, not the requested
                            // one. Add throws on a duplicate key, and the empty catch swallows
                            // that.
                            loadedAssemblies.Add(GetShortName(assembly.FullName.Trim()), assembly);
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            //若是由已加载的模块再加载资源，则返回该模块
            string n = "";
            string mName = "";
            Assembly ass = null;
            try
            {
                n = e.Name.Trim();
                mName = GetShortName(n);
                // Hashtable's indexer returns null for a missing key instead of throwing.
                if (loadedAssemblies[mName] != null)
                {
                    ass = (Assembly)loadedAssemblies[mName];
                }
            }
            catch
            {
            }
            //若不是被加载的模块，则返回null
            return ass;
        }

        /// <summary>
        /// 模块转换
        /// </summary>
        /// <param name="name">输入模块字符串</param>
        /// <returns>转换成的模块标志</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetShortName(string name)
        {
            string s = name.Trim();
            //判断是否有“,”（一种相对位置的判断）
            int i = s.IndexOf(',');
            if (i >= 0)
            {
                //切割字符串
                s = s.Substring(0, i);
            }
            return s;
        }
    }
}
