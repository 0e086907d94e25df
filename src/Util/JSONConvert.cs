using Newtonsoft.Json;

namespace Util
{
    /// <summary>
    /// JSON转换帮助类（Newtonsoft.Json）
    /// </summary>
    public static class JSONConvert
    {
        /// <summary>
        /// 对象转JSON字符串
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>JSON字符串</returns>
        public static string GetJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// JSON字符串转对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="json">JSON字符串</param>
        /// <returns>对象；空字符串返回默认值</returns>
        public static T Newtonsoft_JsonDeserialize<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default(T);
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
