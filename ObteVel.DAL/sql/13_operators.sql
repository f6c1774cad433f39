-- ObteVel database: operators of a proxy, audits of score operations, the operation log.
-- A T-SQL "RETURN n" is an OUT parameter named as the DAL's ReturnValue parameter.

-- 操作类型（操作日志的查询类型，页面读 operateType 列）；名称与写日志的存储过程一致（登录日志写 '登录'）
create table OperateType (
    operateTypeId int not null primary key,
    operateType varchar(50) not null
);

insert into OperateType(operateTypeId, operateType) values
(1, '上分'), (2, '下分'), (3, '添加会员'), (4, '添加代理'), (5, '解锁会员'), (6, '解冻代理'), (7, '发红利'),
(8, '修改用户'), (9, '修改代理'), (10, '登录'), (11, '注销'), (12, '发布公告'), (13, '修改公告'), (999, '其他操作');

delimiter //

-- 添加操作员：OperatorId 输出 0 账号已存在，否则为新操作员ID；记操作日志
create procedure OperatorAdd(out OperatorId int, in ProxyId int, in Account varchar(50), in Password varchar(64),
    in OperatePassword varchar(64), in QQ varchar(50), in WeChat varchar(50), in RegDate datetime, in Authority varchar(200),
    in IsEnabled boolean, in QuotaScore bigint, in IP varchar(50))
begin
    if exists(select 1 from Operator o where o.Account = Account) then
        set OperatorId = 0;
    else
        insert into Operator(ProxyId, Account, Password, OperatePassword, QQ, WeChat, RegDate, Authority, IsEnabled, QuotaScore)
        values (ProxyId, Account, Password, OperatePassword, coalesce(QQ, ''), coalesce(WeChat, ''), coalesce(RegDate, now()),
                coalesce(Authority, ''), IsEnabled, QuotaScore);
        set OperatorId = last_insert_id();
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        values (ProxyId, '其他操作', concat('添加操作员 ', Account), coalesce(IP, ''), Account, now());
    end if;
end //

-- 修改操作员：密码、操作密码传 NULL 时保留原值；RValue 0 成功，1 该代理下无此操作员；记操作日志
create procedure OperatorUpdate(in OperatorId int, in ProxyId int, in Account varchar(50), in Password varchar(64),
    in OperatePassword varchar(64), in QQ varchar(50), in WeChat varchar(50), in RegDate datetime, in Authority varchar(200),
    in IsEnabled boolean, in QuotaScore bigint, out RValue smallint, in IP varchar(50))
begin
    if not exists(select 1 from Operator o where o.OperatorId = OperatorId and o.ProxyId = ProxyId) then
        set RValue = 1;
    else
        update Operator o
        set o.Password = coalesce(Password, o.Password), o.OperatePassword = coalesce(OperatePassword, o.OperatePassword),
            o.QQ = coalesce(QQ, ''), o.WeChat = coalesce(WeChat, ''), o.Authority = coalesce(Authority, o.Authority),
            o.IsEnabled = IsEnabled, o.QuotaScore = QuotaScore
        where o.OperatorId = OperatorId;
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        select ProxyId, '其他操作', concat('修改操作员 ', o.Account), coalesce(IP, ''), o.Account, now()
        from Operator o where o.OperatorId = OperatorId;
        set RValue = 0;
    end if;
end //

-- 删除操作员（受影响行数即结果）
create procedure OperatorDelete(in OperatorId int)
begin
    delete from Operator where Operator.OperatorId = OperatorId;
end //

-- 代理的操作员列表
create procedure OperatorProxyList(in ProxyId int)
begin
    select * from Operator o where o.ProxyId = ProxyId order by o.OperatorId;
end //

-- 代理（及其操作员）的上下分记录分页（经 TMG_PageQuery_MemberScore）：recType 0 代理对会员，1 代理对下级代理；
-- op 即 Calculated（0 上分，1 下分）；orderByStr 为页面给出的排序串（按结果列名）
create procedure USP_ScoreOperateRecordPage(in recType int, in pid int, in op boolean, in startIndex int, in endIndex int,
    in doCount smallint, in orderByStr varchar(200))
begin
    call TMG_PageQuery_MemberScore(concat('select r.ID, r.SerialNumber, r.Operator, p.account as ProxyAccount, r.Target, ',
        if(recType = 0, 'm.UserName', 't.account'), ' as TargetAccount, r.SrcScore, r.ChangeScore, r.Calculated, ',
        'r.HandlerUserAccount, r.IP, r.CreateTime from ScoreChangeRecord r join Proxy p on p.ProxyID = r.Operator left join ',
        if(recType = 0, 'Members m on m.UserID = r.Target', 'Proxy t on t.ProxyID = r.Target'),
        ' where r.Type = ', recType, ' and r.Operator = ', coalesce(pid, 0), ' and r.Calculated = ', coalesce(op, 0)),
        startIndex, endIndex, doCount, orderByStr, 'CreateTime desc, ID desc');
end //

-- 代理（及其操作员）对会员的上下分记录
create procedure USP_FindProxyOperateRecord(in proxyId int, in operate boolean, in startIndex int, in endIndex int,
    in doCount smallint, in OrderByStr varchar(200))
begin
    call USP_ScoreOperateRecordPage(0, proxyId, operate, startIndex, endIndex, doCount, OrderByStr);
end //

-- 代理（及其操作员）对下级代理的上下分记录
create procedure USP_FindMemberWinLostByProxy(in proxyId int, in operate boolean, in startIndex int, in endIndex int,
    in doCount smallint, in OrderByStr varchar(200))
begin
    call USP_ScoreOperateRecordPage(1, proxyId, operate, startIndex, endIndex, doCount, OrderByStr);
end //

-- 操作日志分页：按代理、时间段（含两端）、操作类型名称（NULL 为全部）；docount 1 只返回总数；start/end 为从 1 起的行号（含）
create procedure Proc_GetDataByPage_OperateRecord(in proxyId int, in startTime datetime, in endTime datetime,
    in operateType varchar(50), in start int, in `end` int, in docount int)
begin
    declare skip int default greatest(start - 1, 0);
    declare take int default greatest(`end` - start + 1, 0);
    if docount = 1 then
        select count(*) from OperateRecord o
        where o.userId = proxyId and (startTime is null or o.operateTime >= startTime)
          and (endTime is null or o.operateTime <= endTime) and (operateType is null or o.operateType = operateType);
    else
        select o.operateRId, o.userId, o.operateType, o.operateContent, o.operateIp, o.beOperatePerson, o.operateTime
        from OperateRecord o
        where o.userId = proxyId and (startTime is null or o.operateTime >= startTime)
          and (endTime is null or o.operateTime <= endTime) and (operateType is null or o.operateType = operateType)
        order by o.operateTime desc, o.operateRId desc
        limit skip, take;
    end if;
end //

delimiter ;
