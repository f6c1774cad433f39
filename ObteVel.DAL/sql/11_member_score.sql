-- ObteVel database: member actions (unlock, freeze, game control), game rooms, member score up/down,
-- score and tax histories. Written from the DAL's parameters and what the served pages read.

-- 游戏房间（游戏平台库 platformdb 的房间表）
create table GameRoomInfo (
    ServerID int not null primary key,
    ServerName varchar(50) not null default '',
    KindID int not null default 0,
    DataBaseName varchar(50) not null default ''
);

-- 房间控制（游戏服务器收到控制指令后写入）：GameLevel 房间等级，ControlVal 房间控制值
create table Proxy_GameRoomControl (
    roomID int not null primary key,
    kindID int not null default 0,
    nullity int not null default 0,
    maxDeposit bigint not null default 0,
    minDeposit bigint not null default 0,
    GameLevel int not null default 0,
    ControlVal bigint not null default 0
);

insert into GameRoomInfo(ServerID, ServerName, KindID, DataBaseName) values
(101, '斗地主初级场', 1, 'renvatrouserdb'),
(201, '炸金花初级场', 2, 'renvatrouserdb'),
(301, '百人牛牛', 3, 'renvatrouserdb');

insert into Proxy_GameRoomControl(roomID, kindID, maxDeposit, minDeposit) values
(101, 1, 1000000, 100),
(201, 2, 1000000, 100),
(301, 3, 5000000, 1000);

delimiter //

-- 分页查询（本文件的列表过程共用）：Query 为查询语句；DoCount 1 返回总数，否则返回第 StartIndex 到 EndIndex 行（从 1 开始），
-- 按 OrderByStr（只含字段名、空格、逗号、加号、点，否则用 DefaultOrder）排序，行号列 RowNum
create procedure TMG_PageQuery_MemberScore(in Query text, in StartIndex int, in EndIndex int, in DoCount smallint,
                                           in OrderByStr varchar(200), in DefaultOrder varchar(100))
begin
    declare ord varchar(200) default DefaultOrder;
    if trim(coalesce(OrderByStr, '')) <> '' and OrderByStr regexp '^[ A-Za-z0-9_.,+]+$' then
        set ord = OrderByStr;
    end if;
    if DoCount = 1 then
        set @pq_sql = concat('select count(*) as TotalCount from (', Query, ') x');
    else
        set @pq_sql = concat('select * from (select row_number() over (order by ', ord, ') as RowNum, x.* from (', Query,
                             ') x) t where RowNum between ', StartIndex, ' and ', EndIndex, ' order by RowNum');
    end if;
    prepare pq_stmt from @pq_sql;
    execute pq_stmt;
    deallocate prepare pq_stmt;
end //

-- 解锁会员机器码：ReturnValue 0 成功，1 会员不存在或不是该代理的会员
create procedure TMG_USER_Member_UnlockMachine(in ProxyId int, in UserID int, in IP varchar(50), in HandlerUserAccount varchar(50),
                                               out ReturnValue smallint)
begin
    if not exists (select 1 from Members m where m.UserID = UserID and m.belongsAgent = ProxyId) then
        set ReturnValue = 1;
    else
        update Members m set m.LockMachine = 0, m.MachineSerial = '' where m.UserID = UserID;
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        select ProxyId, '解锁会员', concat('解锁会员机器码，操作人', coalesce(HandlerUserAccount, '')), IP, m.UserName, now()
        from Members m where m.UserID = UserID;
        set ReturnValue = 0;
    end if;
end //

-- 冻结/解冻会员游戏账号：Type 1 解冻，0 冻结；ReturnValue 0 成功，1 会员不存在或不是该代理的会员，2 操作类型错误
create procedure TMG_USER_Member_freeze_or_not(in ProxyId int, in UserID int, in Type int, in IP varchar(50),
                                               in HandlerUserAccount varchar(50), out ReturnValue smallint)
begin
    if not exists (select 1 from Members m where m.UserID = UserID and m.belongsAgent = ProxyId) then
        set ReturnValue = 1;
    elseif Type not in (0, 1) then
        set ReturnValue = 2;
    else
        update Members m set m.Disabled = case when Type = 0 then 1 else 0 end where m.UserID = UserID;
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        select ProxyId, case when Type = 0 then '冻结会员' else '解冻会员' end,
               concat(case when Type = 0 then '冻结' else '解冻' end, '会员游戏账号，操作人', coalesce(HandlerUserAccount, '')),
               IP, m.UserName, now()
        from Members m where m.UserID = UserID;
        set ReturnValue = 0;
    end if;
end //

-- 会员游戏控制（设定会员输赢控制值）：ReturnValue 0 成功，1 会员不存在或不是该代理的会员
create procedure TMG_USER_UserGameControl(in RoomId int, in Sender int, in UserId int, in ControlValue bigint, in GameId int,
                                          in IP varchar(50), out ReturnValue smallint)
begin
    if not exists (select 1 from Members m where m.UserID = UserId and m.belongsAgent = Sender) then
        set ReturnValue = 1;
    else
        update Members m set m.ControlValue = ControlValue where m.UserID = UserId;
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        select Sender, '游戏控制', concat('会员游戏控制值设为', ControlValue), IP, m.UserName, now()
        from Members m where m.UserID = UserId;
        set ReturnValue = 0;
    end if;
end //

-- 按会员ID（大于0时）或会员账号取会员基本信息、所属代理和分数：BankMoney 会员分数，WalletMoney 保险箱分数
create procedure TMG_USER_INTER_GetUserBaseInfo(in UserID int, in UserName varchar(50))
begin
    select m.UserID, m.UserName, m.belongsAgent as ProxyID, p.account as Proxy, m.OtherOperator,
           m.Score as BankMoney, m.InsureScore as WalletMoney, m.Disabled, m.RecommendUserName
    from Members m left join Proxy p on p.ProxyID = m.belongsAgent
    where (UserID > 0 and m.UserID = UserID) or (coalesce(UserID, 0) <= 0 and m.UserName = UserName);
end //

-- 代理给会员上下分：Amount 为正上分（代理分数转给会员），为负下分（会员分数转回代理），写上下分记录（Type 0，Calculated 0 上分 1 下分）
-- ReturnValue 1 接收人（会员）不存在，2 代理ID错误（代理不存在或会员不属于该代理），3 上分时代理、下分时会员分数不够，4 成功，5 金额为0
-- 操作人为该代理的操作员时，上分受其额度 QuotaScore 限制并扣减额度：11 额度不足
create procedure TMG_WEB_UP_DOWN_SCORE_OPERATE_BY_TIMES(in SerialNumber varchar(50), in UserId int, in ToUserId int, in Amount bigint,
                                                        in IP varchar(50), in Times int, in HandlerUserAccount varchar(50),
                                                        out ReturnValue smallint)
begin
    declare pscore bigint default null;
    declare paccount varchar(50);
    declare mscore bigint default null;
    declare magent int;
    declare mother varchar(50);
    declare mname varchar(50);
    declare quota bigint default null;
    declare exit handler for sqlexception
    begin
        rollback;
        resignal;
    end;
    start transaction;
    select p.score, p.account into pscore, paccount from Proxy p where p.ProxyID = UserId for update;
    select m.Score, m.belongsAgent, m.OtherOperator, m.UserName into mscore, magent, mother, mname
    from Members m where m.UserID = ToUserId for update;
    set quota = (select o.QuotaScore from Operator o where o.Account = HandlerUserAccount and o.ProxyId = UserId for update);
    if mscore is null then
        set ReturnValue = 1;
    elseif pscore is null or (magent <> UserId and mother <> paccount) then
        set ReturnValue = 2;
    elseif Amount = 0 then
        set ReturnValue = 5;
    elseif Amount > 0 and Amount > quota then
        set ReturnValue = 11;
    elseif (Amount > 0 and pscore < Amount) or (Amount < 0 and mscore < -Amount) then
        set ReturnValue = 3;
    else
        update Proxy p set p.score = p.score - Amount where p.ProxyID = UserId;
        update Operator o set o.QuotaScore = o.QuotaScore - Amount where quota is not null and Amount > 0 and o.Account = HandlerUserAccount;
        update Members m set m.Score = m.Score + Amount,
               m.totalUpScore = m.totalUpScore + greatest(Amount, 0), m.totalDownScore = m.totalDownScore + greatest(-Amount, 0)
        where m.UserID = ToUserId;
        insert into ScoreChangeRecord(SerialNumber, SrcScore, Operator, Target, ChangeScore, Calculated, Type, IP, HandlerUserAccount, CreateTime)
        values (SerialNumber, mscore, UserId, ToUserId, abs(Amount), case when Amount > 0 then 0 else 1 end, 0, IP, HandlerUserAccount, now());
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        values (UserId, case when Amount > 0 then '上分' else '下分' end,
                concat(case when Amount > 0 then '给会员上分' else '给会员下分' end, abs(Amount), '，操作人', coalesce(HandlerUserAccount, '')),
                IP, mname, now());
        set ReturnValue = 4;
    end if;
    commit;
end //

-- 会员的上下分记录：Operate 1 上分记录，0 下分记录（含在线下分）
create procedure TMG_WEB_UP_DOWN_SCORE_Log_GetUserList(in UserID int, in ProxyId smallint, in Operate boolean, in StartIndex int,
                                                      in EndIndex int, in DoCount smallint, in OrderByStr varchar(200))
begin
    call TMG_PageQuery_MemberScore(concat(
        'select s.ID, s.SerialNumber, s.Operator as ProxyID, p.account as ProxyAccount, s.Target as UserID, m.UserName, s.SrcScore,',
        ' s.ChangeScore, s.Calculated as Operate, s.CreateTime, s.IP, s.HandlerUserAccount',
        ' from ScoreChangeRecord s left join Members m on m.UserID = s.Target left join Proxy p on p.ProxyID = s.Operator',
        ' where s.Type = 0 and s.Target = ', coalesce(UserID, 0), ' and (s.Calculated = 0) = ', coalesce(Operate, 0)),
        StartIndex, EndIndex, DoCount, OrderByStr, 'CreateTime desc, ID desc');
end //

-- 代理给会员的上下分记录：Operate 1 上分记录，0 下分记录（含在线下分）
create procedure TMG_WEB_UP_DOWN_SCORE_Log_GetAgentList(in ProxyId smallint, in Operate boolean, in StartIndex int, in EndIndex int,
                                                       in DoCount smallint, in OrderByStr varchar(200))
begin
    call TMG_PageQuery_MemberScore(concat(
        'select s.ID, s.SerialNumber, s.Operator as ProxyID, p.account as ProxyAccount, s.Target as UserID, m.UserName, s.SrcScore,',
        ' s.ChangeScore, s.Calculated as Operate, s.CreateTime, s.IP, s.HandlerUserAccount',
        ' from ScoreChangeRecord s left join Members m on m.UserID = s.Target left join Proxy p on p.ProxyID = s.Operator',
        ' where s.Type = 0 and s.Operator = ', coalesce(ProxyId, 0), ' and (s.Calculated = 0) = ', coalesce(Operate, 0)),
        StartIndex, EndIndex, DoCount, OrderByStr, 'CreateTime desc, ID desc');
end //

-- 会员的税收记录：游戏记录中税收大于0的局，带会员、所属代理与游戏名
create view vMemberRevenueRecord as
select g.RecordID, g.UserID, m.UserName, m.belongsAgent as ProxyID, p.account as ProxyAccount, g.KindID, k.ComName as GameName,
       g.ServerID, g.BetScore, g.ChangeMoney, g.Revenue, g.RecordTime
from GameRecord g join Members m on m.UserID = g.UserID left join Proxy p on p.ProxyID = m.belongsAgent
left join GameGame k on k.KindID = g.KindID
where g.Revenue > 0 //

-- 会员税收记录（游戏记录中税收大于0的局）：UserID 0 查询全部
create procedure TMG_REVENUE_RECORD_GetUserList(in UserID int, in StartIndex int, in EndIndex int, in DoCount smallint,
                                               in OrderByStr varchar(200))
begin
    call TMG_PageQuery_MemberScore(concat(
        'select * from vMemberRevenueRecord g where (', coalesce(UserID, 0), ' = 0 or g.UserID = ', coalesce(UserID, 0), ')'),
        StartIndex, EndIndex, DoCount, OrderByStr, 'RecordTime desc, RecordID desc');
end //

-- 代理的会员税收记录（直属会员游戏记录中税收大于0的局）：ProxyId 0 查询全部
create procedure TMG_REVENUE_RECORD_GetProxyList(in ProxyId int, in StartIndex int, in EndIndex int, in DoCount smallint,
                                                in OrderByStr varchar(200))
begin
    call TMG_PageQuery_MemberScore(concat(
        'select * from vMemberRevenueRecord g where (', coalesce(ProxyId, 0), ' = 0 or g.ProxyID = ', coalesce(ProxyId, 0), ')'),
        StartIndex, EndIndex, DoCount, OrderByStr, 'RecordTime desc, RecordID desc');
end //

delimiter ;
