-- ObteVel database: stored procedures, written from the DAL's parameters and the callers' reads.
-- A T-SQL "RETURN n" is an OUT parameter named as the DAL's ReturnValue parameter.
delimiter //

-- 代理登录：result 0 成功，2 不存在，3 密码错误，4 账号被冻结；密码正确时返回代理信息，并记录登录日志
create procedure USP_MBProxyLogin(in username varchar(50), in password varchar(64), in ip varchar(50), out result int)
begin
    declare pid int default null;
    declare pwd varchar(64);
    declare frozen boolean;
    select ProxyID, Proxy.password, freezeState into pid, pwd, frozen from Proxy where account = username;
    if pid is null then
        set result = 2;
    elseif pwd <> password then
        set result = 3;
    else
        set result = case when frozen then 4 else 0 end;
        if not frozen then
            update Proxy set lastLoginDate = now(), lastLoginIP = ip where ProxyID = pid;
        end if;
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        values (pid, '登录', case when frozen then '账号被冻结' else '登录成功' end, ip, username, now());
        select * from Proxy where ProxyID = pid;
    end if;
end //

-- 操作员登录：RValue 1 账号禁用，2 账号或密码错误，3 登录成功；成功时返回操作员及其代理的信息
create procedure ProxyOperatorLogin(in username varchar(50), in password varchar(64), in ip varchar(50), out RValue int)
begin
    declare oid int default null;
    declare pwd varchar(64);
    declare enabled boolean;
    select OperatorId, Operator.Password, IsEnabled into oid, pwd, enabled from Operator where Account = username;
    if oid is null or pwd <> password then
        set RValue = 2;
    elseif not enabled then
        set RValue = 1;
    else
        set RValue = 3;
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        select o.ProxyId, '登录', '操作员登录', ip, o.Account, now() from Operator o where o.OperatorId = oid;
        select p.ProxyID as ParentID, p.belongsAgent as BelongsAgent, p.account as account, p.password as password,
               p.bankPassword as BankID, p.name as UserName, p.phone as Phone, o.QQ as QQ, p.ProxyLevel as ProxyLevel,
               p.score as TotalProxyIncomeScore, p.assignProportion as AssignProportion, p.allTax as AllowTax,
               p.tmpTax as TaxProportion, p.totalUpScore as TotalUpScore, p.totalDownScore as AccountMembers,
               p.freezeState as freezeState, p.registerDate as RegisterDate, p.isOnLine as IsOnline,
               p.authority as Authority, p.members as Members, p.activeMembers as ActiveMembers,
               o.OperatorId as OperatorId, o.Account as Account, o.Password as Password,
               o.OperatePassword as OperatePassword, o.IsEnabled as IsEnabled, o.QuotaScore as QuotaScore
        from Operator o join Proxy p on p.ProxyID = o.ProxyId
        where o.OperatorId = oid;
    end if;
end //

-- 得到一个操作员
create procedure OperatorGetModel(in OperatorId int)
begin
    select * from Operator o where o.OperatorId = OperatorId;
end //

delimiter ;
