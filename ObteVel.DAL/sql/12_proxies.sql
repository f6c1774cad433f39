-- ObteVel database: sub-proxies (list, add, edit, freeze, score to and from a sub-proxy) and the proxy levels.
-- A proxy's tree is the proxy itself and every proxy below it through belongsAgent.

-- 代理级别：id 即级别（1 为总代理），GetMaxProxyLevel 取 max(id)；页面按 LevelId 读
create table ProxyLevel (
    id int not null primary key,
    proxyLevelName varchar(50) not null default '',
    LevelId int as (id) virtual
);

insert into ProxyLevel(id, proxyLevelName) values (1, '一级代理'), (2, '二级代理'), (3, '三级代理');

-- 代理及其会员的统计：每个代理一行（余额、直属会员数），nullity 为冻结状态
create view vProxyPlayerTax as
select p.ProxyID as ProxyId, p.account as Account, p.freezeState as nullity, p.score as totalScore,
       (select count(*) from Members m where m.belongsAgent = p.ProxyID) as totalMembers
from Proxy p;

delimiter //

-- 代理树中所有代理的编号（含自己）
create procedure USP_GetProxyStat(in proxyId int)
begin
    with recursive t as (
        select p.ProxyID from Proxy p where p.ProxyID = proxyId
        union all
        select c.ProxyID from Proxy c join t on c.belongsAgent = t.ProxyID)
    select t.ProxyID from t;
end //

-- 代理树（含自己，默认按级别、编号排序，自己在第一行）按条件查询：doCount 1 返回总数，否则返回 startIndex 到 endIndex 行
-- subProxyId > 0 / subProxyName 按代理编号 / 账号，nullity -1 全部、0 正常、1 冻结，parentProxyId > 0 / parentAccount 按上级代理
create procedure USP_FindProxyList(in proxyId int, in subProxyName varchar(50), in subProxyId int, in startIndex int,
                                   in endIndex int, in doCount smallint, in OrderByStr varchar(200), in nullity smallint,
                                   in parentProxyId int, in parentAccount varchar(50))
begin
    drop temporary table if exists tmpProxyList;
    create temporary table tmpProxyList as
    with recursive t as (
        select p.ProxyID from Proxy p where p.ProxyID = proxyId
        union all
        select c.ProxyID from Proxy c join t on c.belongsAgent = t.ProxyID)
    select p.ProxyID, p.account, p.name, p.phone, p.qq, p.score, p.belongsAgent, a.account as BelongsAgentName,
           p.ProxyLevel, p.authority, p.freezeState, p.isOnLine, p.assignProportion, p.ProfitProportion,
           p.allTax, p.tmpTax, p.totalUpScore, p.totalDownScore,
           (select count(*) from Members m where m.belongsAgent = p.ProxyID) as Members,
           (select count(*) from Members m where m.belongsAgent = p.ProxyID
                and exists (select 1 from GameRecord g where g.UserID = m.UserID)) as ActiveMembers,
           p.registerDate
    from t join Proxy p on p.ProxyID = t.ProxyID
    left join Proxy a on a.ProxyID = p.belongsAgent
    where (subProxyId <= 0 or p.ProxyID = subProxyId)
      and (coalesce(subProxyName, '') = '' or p.account = subProxyName)
      and (nullity = -1 or p.freezeState = nullity)
      and (parentProxyId <= 0 or p.belongsAgent = parentProxyId)
      and (coalesce(parentAccount, '') = '' or a.account = parentAccount);
    if doCount = 1 then
        select count(*) from tmpProxyList;
    else
        set @sql = concat('select * from tmpProxyList order by ', coalesce(concat(nullif(trim(OrderByStr), ''), ', '), ''),
                          'ProxyLevel, ProxyID limit ?, ?');
        set @skip = greatest(startIndex, 1) - 1;
        set @take = greatest(endIndex - greatest(startIndex, 1) + 1, 0);
        prepare stmt from @sql;
        execute stmt using @skip, @take;
        deallocate prepare stmt;
    end if;
    drop temporary table tmpProxyList;
end //

-- 添加下级代理：result 1 账号已存在，2 所属代理不存在，0 成功；新代理级别为上级加一，银行密码初始为登录密码
create procedure USP_AddProxy(in username varchar(50), in password varchar(64), in realName varchar(50), in phone varchar(50),
                              in qq varchar(50), in assignProportion smallint, in initDeposit int, in belongsAgent int,
                              in ip varchar(50), in authority smallint, in ProfitProportion int, out result smallint)
begin
    declare parentLevel int default null;
    select p.ProxyLevel into parentLevel from Proxy p where p.ProxyID = belongsAgent;
    if exists (select 1 from Proxy p where p.account = username) then
        set result = 1;
    elseif parentLevel is null then
        set result = 2;
    else
        insert into Proxy(account, password, bankPassword, name, phone, qq, belongsAgent, ProxyLevel, authority,
                          assignProportion, ProfitProportion, registerDate, registerIP)
        values (username, password, password, coalesce(realName, ''), coalesce(phone, ''), coalesce(qq, ''), belongsAgent,
                parentLevel + 1, authority, assignProportion, coalesce(ProfitProportion, 0), now(), coalesce(ip, ''));
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        values (belongsAgent, '添加代理', concat('添加下级代理 ', username), coalesce(ip, ''), username, now());
        set result = 0;
    end if;
end //

-- 修改代理信息：为 NULL 的字段保持原值（登录密码、银行密码为空串时也保持）；result 0 成功，1 代理不存在
create procedure USP_ProxyUpdate(in authority smallint, in handlerUserAccount varchar(50), in ProxyId int, in password varchar(64),
                                 in realName varchar(50), in assignProportion smallint, in ip varchar(50), in phone varchar(50),
                                 in qq varchar(50), in BankPassword varchar(64), in ProfitProportion int, out result smallint)
begin
    declare target varchar(50) default null;
    select p.account into target from Proxy p where p.ProxyID = ProxyId;
    if target is null then
        set result = 1;
    else
        update Proxy p
        set p.password = coalesce(nullif(password, ''), p.password),
            p.bankPassword = coalesce(nullif(BankPassword, ''), p.bankPassword),
            p.name = coalesce(realName, p.name), p.phone = coalesce(phone, p.phone), p.qq = coalesce(qq, p.qq),
            p.assignProportion = coalesce(assignProportion, p.assignProportion),
            p.authority = coalesce(authority, p.authority),
            p.ProfitProportion = coalesce(ProfitProportion, p.ProfitProportion)
        where p.ProxyID = ProxyId;
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        select coalesce((select h.ProxyID from Proxy h where h.account = handlerUserAccount), ProxyId), '修改代理',
               concat('修改代理信息', case when nullif(password, '') is null then '' else '，修改登录密码' end,
                      case when nullif(BankPassword, '') is null then '' else '，修改银行密码' end),
               coalesce(ip, ''), target, now();
        set result = 0;
    end if;
end //

-- 冻结（Operate 0）或解冻（Operate 1）下级代理及其整个代理树：isOK 0 成功，1 操作类型错误，2 不是自己的下级代理
create procedure USP_CtrlProxyFreeze(in ProxyID int, in SubProxyId int, in Operate int, in IP varchar(50), out isOK smallint)
begin
    if Operate not in (0, 1) then
        set isOK = 1;
    elseif SubProxyId = ProxyID or not exists (
            with recursive up as (
                select p.belongsAgent from Proxy p where p.ProxyID = SubProxyId
                union all
                select p.belongsAgent from Proxy p join up on p.ProxyID = up.belongsAgent)
            select 1 from up where up.belongsAgent = ProxyID) then
        set isOK = 2;
    else
        drop temporary table if exists tmpFreezeProxy;
        create temporary table tmpFreezeProxy as
        with recursive t as (
            select p.ProxyID from Proxy p where p.ProxyID = SubProxyId
            union all
            select c.ProxyID from Proxy c join t on c.belongsAgent = t.ProxyID)
        select t.ProxyID from t;
        update Proxy p join tmpFreezeProxy t on t.ProxyID = p.ProxyID set p.freezeState = (Operate = 0);
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        select ProxyID, case when Operate = 0 then '冻结代理' else '解冻代理' end,
               concat(case when Operate = 0 then '冻结' else '解冻' end, '代理 ', s.account, ' 及其下级代理，共 ',
                      (select count(*) from tmpFreezeProxy), ' 个'),
               coalesce(IP, ''), s.account, now()
        from Proxy s where s.ProxyID = SubProxyId;
        drop temporary table tmpFreezeProxy;
        set isOK = 0;
    end if;
end //

-- 代理给直属下级代理上分（Amount > 0）或下分（Amount < 0），写上下分记录（Type 1，Calculated 0 上分 / 1 下分）与操作日志
-- isOK 4 成功，1 接收方余额为 NULL，2 代理ID错误，3 余额不够（上分看自己，下分看对方），5 不是直属下级代理
-- 操作人为该代理的操作员时，上分受其额度 QuotaScore 限制并扣减额度：11 额度不足
create procedure USP_TransToProxy(in Sender int, in Receiver int, in Amount bigint, in IP varchar(50),
                                  in handlerUserAccount varchar(50), out isOK int)
begin
    declare senderScore bigint default null;
    declare receiverScore bigint default null;
    declare receiverParent int default null;
    declare receiverFound int default 0;
    declare receiverAccount varchar(50);
    declare quota bigint default null;
    start transaction;
    select p.score into senderScore from Proxy p where p.ProxyID = Sender for update;
    select 1, p.score, p.belongsAgent, p.account into receiverFound, receiverScore, receiverParent, receiverAccount
    from Proxy p where p.ProxyID = Receiver for update;
    set quota = (select o.QuotaScore from Operator o where o.Account = handlerUserAccount and o.ProxyId = Sender for update);
    if senderScore is null or receiverFound = 0 then
        set isOK = 2;
    elseif receiverParent <> Sender then
        set isOK = 5;
    elseif receiverScore is null then
        set isOK = 1;
    elseif Amount > 0 and Amount > quota then
        set isOK = 11;
    elseif (Amount > 0 and senderScore < Amount) or (Amount < 0 and receiverScore < -Amount) then
        set isOK = 3;
    else
        update Proxy p set p.score = p.score - Amount where p.ProxyID = Sender;
        update Proxy p set p.score = p.score + Amount where p.ProxyID = Receiver;
        update Operator o set o.QuotaScore = o.QuotaScore - Amount where quota is not null and Amount > 0 and o.Account = handlerUserAccount;
        insert into ScoreChangeRecord(SerialNumber, SrcScore, Operator, Target, ChangeScore, Calculated, Type, IP,
                                      HandlerUserAccount, CreateTime)
        values (concat(date_format(now(6), '%Y%m%d%H%i%s%f'), Receiver), receiverScore, Sender, Receiver, abs(Amount),
                case when Amount < 0 then 1 else 0 end, 1, coalesce(IP, ''), coalesce(handlerUserAccount, ''), now());
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        values (Sender, case when Amount > 0 then '上分' else '下分' end,
                concat(case when Amount > 0 then '给代理上分' else '给代理下分' end, abs(Amount), '，操作人', coalesce(handlerUserAccount, '')),
                coalesce(IP, ''), receiverAccount, now());
        set isOK = 4;
    end if;
    commit;
end //

-- 添加下一个代理级别
create procedure USP_AddProxyLevel(in ProxyId int)
begin
    declare nextLevel int;
    select coalesce(max(l.id), 0) + 1 into nextLevel from ProxyLevel l;
    insert into ProxyLevel(id, proxyLevelName) values (nextLevel, concat(nextLevel, '级代理'));
    insert into OperateRecord(userId, operateType, operateContent, beOperatePerson, operateTime)
    values (ProxyId, '代理级别', concat('添加代理级别 ', nextLevel), '', now());
end //

-- 修改代理级别名称：名称不能为空
create procedure USP_UpdateProxyLevelName(in ProxyId int, in id int, in levelName varchar(50))
begin
    if coalesce(trim(levelName), '') = '' then
        signal sqlstate '45000' set message_text = '级别名称不能为空！';
    end if;
    if not exists (select 1 from ProxyLevel l where l.id = id) then
        signal sqlstate '45000' set message_text = '代理级别不存在！';
    end if;
    update ProxyLevel l set l.proxyLevelName = trim(levelName) where l.id = id;
    insert into OperateRecord(userId, operateType, operateContent, beOperatePerson, operateTime)
    values (ProxyId, '代理级别', concat('代理级别 ', id, ' 改名为 ', trim(levelName)), '', now());
end //

-- 删除代理级别：只能删除最高级别，且该级别下没有代理
create procedure USP_DeleteProxyLevel(in id int, in ProxyId int)
begin
    if id <> (select max(l.id) from ProxyLevel l) then
        signal sqlstate '45000' set message_text = '只能删除最高的代理级别！';
    end if;
    if exists (select 1 from Proxy p where p.ProxyLevel = id) then
        signal sqlstate '45000' set message_text = '该级别下还有代理，不能删除！';
    end if;
    delete l from ProxyLevel l where l.id = id;
    insert into OperateRecord(userId, operateType, operateContent, beOperatePerson, operateTime)
    values (ProxyId, '代理级别', concat('删除代理级别 ', id), '', now());
end //

delimiter ;
