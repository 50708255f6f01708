using System;

namespace JalviRa.Apis.Services.Web.PcModuleCheck
{
    /// <summary>
    /// 响应错误码
    /// </summary>
    public enum CloudResponseCode
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = -1,
        /// <summary>
        /// 通过
        /// </summary>
        Ok = 0,
        /// <summary>
        /// 服务器繁忙
        /// </summary>
        ServerError = 1001,
        /// <summary>
        /// URL 不合法
        /// </summary>
        IllegalUrl = 1010,
        /// <summary>
        /// 参数不合法
        /// </summary>
        IllegalArgument = 2004,
        /// <summary>
        /// 未知异常
        /// </summary>
        UnknownError = 4000,
        /// <summary>
        /// 鉴权失败
        /// </summary>
        AuthFail = 4001,
        /// <summary>
        /// 用户类型不能登录此端
        /// </summary>
        UserTypeCannotLogin = 4914,
        /// <summary>
        /// 请求 Token 为空
        /// </summary>
        TokenIsNull = 4011,
        /// <summary>
        /// 消息发送失败
        /// </summary>
        MessageSentFailure = 4013,
        /// <summary>
        /// 获取redislock失败
        /// </summary>
        GetRedisLockFailed = 4034,
        /// <summary>
        /// 服务器正忙，请稍后尝试上传
        /// </summary>
        ServerBusy = 4099,
        /// <summary>
        /// 课件不存在
        /// </summary>
        CoursewareNotFound = 4101,
        /// <summary>
        /// 课件冲突
        /// </summary>
        CoursewareConflict = 4102,
        /// <summary>
        /// 课件已是最新版
        /// </summary>
        CoursewareIsLatest = 4103,
        /// <summary>
        /// 需要推送后才能获取版本文件列表
        /// </summary>
        CoursewareNeedPush = 4104,
        /// <summary>
        /// 课件版本不存在
        /// </summary>
        CoursewareVersionNotFound = 4105,
        /// <summary>
        /// 文件夹层级超出限制
        /// </summary>
        CoursewareGroupLevelLimit = 4110,
        /// <summary>
        /// 目的文件夹不存在
        /// </summary>
        GroupNotExist = 4111,
        /// <summary>
        /// 课件不存在或已收回或已忽略
        /// </summary>
        CoursewareNotFoundOrReceivedOrIgnored = 4112,
        /// <summary>
        /// 不能分享给自己
        /// </summary>
        CannotShareToYourself = 4113,
        /// <summary>
        /// 分享失败，您暂无权限分享此课件
        /// </summary>
        NoRight = 4114,
        /// <summary>
        /// 文件夹下有子集，不能删除
        /// </summary>
        CannotDeleteWithContainingCoursewares = 4115,
        /// <summary>
        /// 分享时间限制
        /// </summary>
        ShareTimeLimit = 4116,
        /// <summary>
        /// 文件包含敏感词
        /// </summary>
        ContainSensitiveWords = 4117,
        /// <summary>
        /// 课件名称超过限制
        /// </summary>
        CoursewareNameOverLimit = 4131,
        /// <summary>
        /// 复制课件字段失败
        /// </summary>
        CreateCoursewareCopyFailed = 4133,
        /// <summary>
        /// 课件类型非教学计划
        /// </summary>
        NotContainTeachingPlan = 4138,
        /// <summary>
        /// 您无权操作该课件
        /// </summary>
        UserHasNoPermissionToOperateCourseware = 4139,
        /// <summary>
        /// 暂无权限或者没有资源
        /// </summary>
        CanNotShareReadOnlyCourseware = 4141,
        /// <summary>
        /// 课件内容不合法
        /// </summary>
        ContentInvalid = 4151,
        /// <summary>
        /// 文件类型不支持
        /// </summary>
        InvalidFileType = 4201,
        /// <summary>
        /// 缺少用户属性
        /// </summary>
        UserPropertyNotFound = 4301,
        /// <summary>
        /// 记录用户登录日志异常
        /// </summary>
        UserLoginLogFailed = 4305,
        /// <summary>
        /// 创建用户年报失败
        /// </summary>
        CreateUserAnnualStatementFailed = 4311,
        /// <summary>
        /// 用户年报已关闭
        /// </summary>
        UserAnnualStatementClosed = 4313,
        /// <summary>
        /// 无权限
        /// </summary>
        NoPermission = 4314,
        /// <summary>
        /// 组件不存在
        /// </summary>
        CoursewareComponentNotExist = 4407,
        /// <summary>
        /// 组件开关
        /// </summary>
        CoursewareComponentUpdateFail = 4409,
        /// <summary>
        /// 组件文件列表查询错误
        /// </summary>
        CoursewareComponentFileListError = 4410,
        /// <summary>
        /// 云空间已超上限，请清理后再重新
        /// </summary>
        CloudSpaceSizeLimit = 4510,
        /// <summary>
        /// 手机短信验证未通过
        /// </summary>
        PhoneVerificationFailed = 4520,
        /// <summary>
        /// 输入错误
        /// </summary>
        InvalidEmailOrPhone = 4532,
        /// <summary>
        /// 学校不存在
        /// </summary>
        SchoolCodeNotFound = 4701,
        /// <summary>
        /// 学校账号申请失败
        /// </summary>
        ApplyForSchoolFailed = 4702,
        /// <summary>
        /// 解绑学校失败
        /// </summary>
        UnbindSchoolFailed = 4703,
        /// <summary>
        /// 指定用户不是教师
        /// </summary>
        TeacherNotFound = 4704,
        /// <summary>
        /// 鸽子通讯请求超时
        /// </summary>
        RequestCarrierPigeonTimeOut = 4705,
        /// <summary>
        /// 学校不存在或已撤销
        /// </summary>
        SchoolNotFound = 4706,
        /// <summary>
        /// 不能删除自己
        /// </summary>
        CannotUnbindByYourself = 4707,
        /// <summary>
        /// 将要分享的课件存在相同名称
        /// </summary>
        ExistSameCourseware = 4720,
        /// <summary>
        /// 已经操作过
        /// </summary>
        AlreadyOperated = 47201,
        /// <summary>
        /// 当前学段与所在学段不符
        /// </summary>
        NotInSchool = 4723,
        /// <summary>
        /// 分享的课件或文件夹不存在
        /// </summary>
        CoursewareOrGroupNotExist = 4724,
        /// <summary>
        /// 学评未开启
        /// </summary>
        ClassEvaluationDisabled = 4736,
        /// <summary>
        /// 学评数据已异常
        /// </summary>
        ClassEvaluationCreateFailed = 4739,
        /// <summary>
        /// 鸽子请求异常
        /// </summary>
        CarrierPigeonError = 4741,
        /// <summary>
        /// 学评表格获取失败
        /// </summary>
        ClassEvaluationTableInvalid = 4742,
        /// <summary>
        /// 鸽子返回的数据为空
        /// </summary>
        EmptyDataFromCarrierPigeon = 4744,
        /// <summary>
        /// 子课件存在重名
        /// </summary>
        ExistRepeatSubCoursewareNames = 4752,
        /// <summary>
        /// 子文件夹存在重名
        /// </summary>
        ExistRepeatSubGroupNames = 4753,
        /// <summary>
        /// 校本库文件夹与教师文件夹重名
        /// </summary>
        NewGroupWithSchoolGroupNameRepeat = 4754,
        /// <summary>
        /// 请求资源文件失败
        /// </summary>
        RequestResourceFail = 4802,
        /// <summary>
        /// 分享回查，课件包含敏感内容
        /// </summary>
        MySchoolCanNotShareSensitiveWords = 4827,
        /// <summary>
        /// 转播未知状态
        /// </summary>
        WebcastingUnknownState = 46103,
        /// <summary>
        /// 无法关闭直播
        /// </summary>
        WebcastingCloseError = 44401,
        /// <summary>
        /// 直播操作失败
        /// </summary>
        WebcastingOperationFailure = 44402,
        /// <summary>
        /// 超长内容无法分享给校本帐号
        /// </summary>
        CanNotShareToMySchoolForLongName = 4725,
        /// <summary>
        /// 生成胶片出现未知异常
        /// </summary>
        CapsuleGenerateFailed = 112004,
        /// <summary>
        /// 存在互斥的鉴权方式,只能传一对ak/sk或一个token
        /// </summary>
        TokenMutexAuth = 4054,
        /// <summary>
        /// 已有1000人编辑，请分享给其他教师进行编辑
        /// </summary>
        MySchoolCanNotEdit = 4726,
        /// <summary>
        /// 动态验证码错误
        /// </summary>
        DynamicCaptchaIncorrect = 4902,
        /// <summary>
        /// 动态验证码失效
        /// </summary>
        DynamicCaptchaInvalid = 4904,
        /// <summary>
        /// 验证码错误
        /// </summary>
        CaptchaError = 4907,
        /// <summary>
        /// 单份资源大小超限制，分享失败
        /// </summary>
        MySchoolCanNotShareSpaceLimit = 44021,
        /// <summary>
        /// 校本帐号存储空间不足，无法分享
        /// </summary>
        MySchoolCanNotShareNoSpace = 44020,
        /// <summary>
        /// 文件数量超限
        /// </summary>
        CoursewareFileCountOverLimit = 4148,
        /// <summary>
        /// 文件夹中的课件数量超限
        /// </summary>
        CoursewareGroupShareTooManyCourseware = 4149,
        /// <summary>
        /// 互动课堂已经结束
        /// </summary>
        ClassroomHasFinished = 47503,
        /// <summary>
        /// 客户端版本号非法(System.Version)
        /// </summary>
        ClientVersionInvalid = 4301,
        /// <summary>
        /// 同一账号登录过多客户端
        /// </summary>
        TooManyOnlineClient = 4302,
    }
}
