/*
 * Data contracts for the user center's token-check reply, whose body nests the user as data.user.
 * CheckAccountTokenResponse extends the library's CheckTokenResponse with that data object, and
 * AccountInfo holds the user's fields. UserName is bound to the JSON nickname field rather than to
 * a username field, so it holds the display nickname. Every field is read as a string, including
 * the ids.
 */
using Sytazo.Net.WebServices.Account.Seewo.UserCenter.Models;
using System.Runtime.Serialization;

namespace JalviRa.Apis.Services.Account.WebService
{
    [DataContract]
    public class AccountInfo
    {
        /// <summary>
        /// 取得/设置 帐户 ID
        /// </summary>
        [DataMember(Name = "uid")]
        public string UserId { get; set; }
        
        /// <summary>
        /// 取得/设置 手机号
        /// </summary>
        [DataMember(Name = "phone")]
        public string Phone { get; set; }
        
        /// <summary>
        /// 取得/设置 用户名
        /// </summary>
        [DataMember(Name = "nickname")]
        public string UserName { get; set; }
        
        /// <summary>
        /// 取得/设置 头像 Url
        /// </summary>
        [DataMember(Name = "photoUrl")]
        public string PhotoUrl { get; set; }

        [DataMember(Name = "realName")]
        public string RealName { get; set; }
        /// <summary>
        /// The unit arrives both as an id and as a display name.
        /// </summary>
        [DataMember(Name = "unitId")]
        public string UnitId { get; set; }
        [DataMember(Name = "unitName")]
        public string UnitName { get; set; }
        [DataMember(Name = "stageId")]
        public string StageId { get; set; }
        [DataMember(Name = "subjectId")]
        public string SubjectId { get; set; }
    }

    [DataContract]
    public class CheckAccountTokenResponse : CheckTokenResponse
    {
        /// <summary>
        /// 取得/设置 响应数据
        /// </summary>
        [DataMember(Name = "data")]
        public CheckAccountTokenData Data { get; set; }
    }

    [DataContract]
    public class CheckAccountTokenData
    {
        /// <summary>
        /// Bound to the JSON "user" object inside "data"; it stays null if the reply has none.
        /// </summary>
        [DataMember(Name = "user")]
        public AccountInfo AccountInfo { get; set; }
    }
}
