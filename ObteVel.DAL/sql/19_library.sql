-- ObteVel database: tables, views and procedures behind the library calls that no page makes:
-- online pay orders and prepaid cards, the game users' bank and its trade records, the official WAP site's look-ups,
-- roulette, member rankings and statistics, member pay-order handling, the two nightly plans, pay orders added by the
-- game, operator delete, the system placard.
-- The other databases the DAL names (RecordDB, QPAccountsDB, FH9420GameScoreDB) are tables and views in this one.

-- 线上充值订单：OrderStatus 0 未到账，1 已到账；PayScore 到账的金币
create table OnLinePayOrder (
    OnLineID int not null auto_increment primary key,
    OperUserID int not null default 0,
    ShareID int not null default 0,
    UserID int not null,
    Accounts varchar(50) not null,
    OrderID varchar(50) not null unique,
    CardTypeID int not null default 0,
    CardTotal int not null default 0,
    OrderAmount int not null default 0,
    PayScore bigint not null default 0,
    OrderStatus int not null default 0,
    IPAddress varchar(50) not null default '',
    InputDate datetime not null default current_timestamp,
    ApplyDate datetime null
);

-- 线上充值参数：Score 最小充值金币数
create table OnLinePayConfig (
    Score int not null
);
insert into OnLinePayConfig(Score) values (1000);

-- 充值卡：CardGold 卡内金币，Nullity 1 禁用，UseDate 非空为已使用
create table LiveCard (
    CardID int not null auto_increment primary key,
    SerialID varchar(50) not null unique,
    Password varchar(64) not null,
    CardPrice int not null default 0,
    CardGold bigint not null default 0,
    Nullity int not null default 0,
    BuildDate datetime not null default current_timestamp,
    UseDate datetime null,
    UserID int not null default 0,
    OperUserID int not null default 0,
    IPAddress varchar(50) not null default ''
);

-- 支付账户信息：会员累计充值（线上订单与充值卡）
create table PayAccountInfo (
    UserId int not null primary key,
    TotalAmount bigint not null default 0,
    TotalScore bigint not null default 0,
    PayTimes int not null default 0,
    LastPayDate datetime null
);

-- 游戏账号（QPAccountsDB.AccountsInfo），即会员表
create view AccountsInfo as
select UserID as UserId, UserName as Accounts, NickName, belongsAgent, Score, InsureScore, Disabled from Members;

-- 游戏用户财富（TreasureDB.GameScoreInfo），即会员表；平台不记录的对局与登录统计为0
create view GameScoreInfo as
select UserID, UserName, UserName as Accounts, Password as PassWord, BankPassword, IsRobot,
       cast(belongsAgent as char(11)) as Tourist, Phone as PhoneNumber, Phone as RegisterMobile, Disabled,
       Score, ControlValue as ControlScore, 0 as WinCount, 0 as LostCount, 0 as DrawCount, 0 as FleeCount,
       0 as MasterOrder, 0 as MasterRight, 0 as UserRight, cast(null as datetime) as LastLogonDate,
       '' as LastLogonIP, MachineSerial as LastLogonMachine, 0 as AllLogonTimes, RegisterDate, RegisterIP,
       RegisterMachine, 0 as PlayTimeCount, 0 as OnLineTimeCount, InsureScore, Revenue, Score as Gold
from Members;

-- 银行交易记录（RecordDB）：Source/Target 的 Gold、Bank 为交易前的钱包与银行分；
-- TradeType 1 存款，3 取款，2 转账，5 领取，6 撤销，7 后台充值，9 限时赠送
create table RecordUserInsure (
    RecordID int not null auto_increment primary key,
    KindID int not null default 0,
    ServerID int not null default 0,
    SourceUserID int not null,
    SourceGold bigint not null default 0,
    SourceBank bigint not null default 0,
    TargetUserID int not null,
    TargetGold bigint not null default 0,
    TargetBank bigint not null default 0,
    SwapScore bigint not null,
    Revenue bigint not null default 0,
    IsGamePlaza int not null default 0,
    TradeType int not null,
    ClientIP varchar(50) not null default '',
    CollectDate datetime not null default current_timestamp,
    CollectNote varchar(200) not null default '',
    DestAccount varchar(50) not null default '',
    key (SourceUserID),
    key (TargetUserID)
);

-- 用户的银行记录表名（RecordDB）
create view JalsarioUserScoreTableInfo as
select UserID, 'RecordUserInsure' as TableName from Members;

-- 转盘：每行一个奖品，Count 剩余数量，LimitFrequency 每人可抽次数
create table QPRouletteConfigInfo (
    Id int not null auto_increment primary key,
    WebSite varchar(10) not null default '4',
    GiftName varchar(50) not null,
    GiftSetId int not null default 0,
    GiftCount int not null default 0,
    "Count" int not null default 0,
    RouletteName varchar(50) not null default '',
    PicPath varchar(200) not null default '',
    LimitFrequency int not null default 1,
    LimitLv int not null default 0
);

-- 抽奖记录
create table QPLuckDrawInfo (
    Id int not null auto_increment primary key,
    RouletteId int not null,
    UserId int not null,
    GiftName varchar(50) not null default '',
    GiftCount int not null default 0,
    UserIp varchar(50) not null default '',
    DrawTime datetime not null default current_timestamp,
    key (RouletteId, UserId)
);

-- 用户会话
create table UserSessionInfo (
    UserId int not null primary key,
    SessionValue varchar(200) not null default '',
    UpdateTime datetime not null default current_timestamp
);

-- 官网WAP：游戏介绍
create table WapGameInfoTest (
    ID int not null auto_increment primary key,
    GameName varchar(50) not null,
    GameIntroduction varchar(2000) not null default '',
    Gameimage varchar(200) not null default '',
    GameUrl varchar(200) not null default ''
);

-- 官网WAP：公告分类、站点、站点下的分类
create table WapKind (
    Id int not null auto_increment primary key,
    WapKindName varchar(50) not null
);
create table WapWebSite (
    Id int not null primary key,
    WebSiteName varchar(50) not null
);
create table WapKindSite (
    Id int not null auto_increment primary key,
    WapKindId int not null,
    WebSite int not null,
    JoinTime datetime not null default current_timestamp,
    Sort int not null default 0,
    Deleted boolean not null default 0
);

-- 会员游戏统计的明细（按会员、游戏）
create view TMG_PROXY_REPORT_USER_GAME_Stat as
select r.RecordID, r.UserID, m.UserName, m.belongsAgent as ProxyId, r.KindID, g.ComName as KindName,
       r.BetScore, r.ChangeMoney, r.Revenue, r.RecordTime
from GameRecord r
join Members m on m.UserID = r.UserID
left join GameGame g on g.KindID = r.KindID;

-- 夜间计划：已结算到的游戏记录
create table PlanExecRecord (
    PlanName varchar(50) not null primary key,
    LastRecordID int not null default 0,
    ExecTime datetime not null
);

-- 自动发奖：代理按分成比例得到其会员的税收（抽水）
create table ProxyWaterRecord (
    RecordID int not null auto_increment primary key,
    ProxyID int not null,
    MemberTax bigint not null,
    Proportion int not null,
    Bonus bigint not null,
    CreateTime datetime not null default current_timestamp,
    key (ProxyID)
);

-- 系统公告（一行）
create table SystemPlacard (
    backstage1 varchar(2000) not null default '',
    backstage2 varchar(2000) not null default '',
    platformPlacard varchar(2000) not null default ''
);
insert into SystemPlacard(backstage1, backstage2, platformPlacard) values ('', '', '');

delimiter //

-- 请求线上订单：ErrDescribe 为空表示成功
create procedure RP_OnLinePayOrder(in OperUserID int, in ShareID int, in Accounts varchar(50), in OrderID varchar(50),
    in CardTypeID int, in CardTotal int, in OrderAmount int, in IPAddress varchar(50), out ErrDescribe varchar(100))
begin
    declare uid int default null;
    declare minScore int default 0;
    declare rate int default 1;
    select m.UserID into uid from Members m where m.UserName = Accounts;
    select coalesce(max(c.Score), 0) into minScore from OnLinePayConfig c;
    select coalesce(max(s.StatusValue), 1) into rate from SystemStatusInfo s where s.StatusName = 'ChangeScale';
    if uid is null then
        set ErrDescribe = '充值账号不存在';
    elseif exists (select 1 from OnLinePayOrder o where o.OrderID = OrderID) then
        set ErrDescribe = '订单号已存在';
    elseif OrderAmount <= 0 or OrderAmount * rate < minScore then
        set ErrDescribe = concat('充值金额不能低于', ceiling(minScore / rate), '元');
    else
        insert into OnLinePayOrder(OperUserID, ShareID, UserID, Accounts, OrderID, CardTypeID, CardTotal, OrderAmount, IPAddress)
        values (OperUserID, ShareID, uid, Accounts, OrderID, CardTypeID, CardTotal, OrderAmount, IPAddress);
        set ErrDescribe = '';
    end if;
end //

-- 线上订单到账：按兑换比例给会员加金币，订单置为已到账，累计到支付账户
create procedure GSP_FilledOnline(in ORDERS varchar(50), in OperUserID int, in IPAddress varchar(50), out ErrDescribe varchar(100))
begin
    declare uid int default null;
    declare amount int;
    declare rate int default 1;
    select o.UserID, o.OrderAmount into uid, amount from OnLinePayOrder o where o.OrderID = ORDERS and o.OrderStatus = 0;
    select coalesce(max(s.StatusValue), 1) into rate from SystemStatusInfo s where s.StatusName = 'ChangeScale';
    if uid is null then
        set ErrDescribe = '订单不存在或已处理';
    else
        update OnLinePayOrder o set o.OrderStatus = 1, o.PayScore = amount * rate, o.ApplyDate = now()
        where o.OrderID = ORDERS and o.OrderStatus = 0;
        if row_count() = 0 then
            set ErrDescribe = '订单不存在或已处理';
        else
            update Members m set m.Score = m.Score + amount * rate where m.UserID = uid;
            insert into PayAccountInfo(UserId, TotalAmount, TotalScore, PayTimes, LastPayDate) values (uid, amount, amount * rate, 1, now())
            on duplicate key update TotalAmount = TotalAmount + amount, TotalScore = TotalScore + amount * rate,
                PayTimes = PayTimes + 1, LastPayDate = now();
            set ErrDescribe = '';
        end if;
    end if;
end //

-- 充值卡充值：RETURN_VALUE 0 成功（返回充值结果），1 卡不存在，2 卡密码错误，3 卡已禁用，4 卡已使用，5 账号不存在
create procedure GSP_FilledLiveCard(in OperUserID int, in SerialID varchar(50), in LiveCardPassword varchar(64),
    in Accounts varchar(50), in IPAddress varchar(50), out ErrDescribe varchar(100), out RETURN_VALUE int)
begin
    declare cid int default null;
    declare pwd varchar(64);
    declare gold bigint;
    declare price int;
    declare disabled int;
    declare used datetime;
    declare uid int default null;
    select c.CardID, c.Password, c.CardGold, c.CardPrice, c.Nullity, c.UseDate into cid, pwd, gold, price, disabled, used
    from LiveCard c where c.SerialID = SerialID;
    select m.UserID into uid from Members m where m.UserName = Accounts;
    if cid is null then
        set ErrDescribe = '充值卡不存在', RETURN_VALUE = 1;
    elseif pwd <> LiveCardPassword then
        set ErrDescribe = '充值卡密码错误', RETURN_VALUE = 2;
    elseif disabled <> 0 then
        set ErrDescribe = '充值卡已禁用', RETURN_VALUE = 3;
    elseif used is not null then
        set ErrDescribe = '充值卡已被使用', RETURN_VALUE = 4;
    elseif uid is null then
        set ErrDescribe = '充值账号不存在', RETURN_VALUE = 5;
    else
        update LiveCard c set c.UseDate = now(), c.UserID = uid, c.OperUserID = OperUserID, c.IPAddress = IPAddress
        where c.CardID = cid and c.UseDate is null;
        if row_count() = 0 then
            set ErrDescribe = '充值卡已被使用', RETURN_VALUE = 4;
        else
            update Members m set m.Score = m.Score + gold where m.UserID = uid;
            insert into PayAccountInfo(UserId, TotalAmount, TotalScore, PayTimes, LastPayDate) values (uid, price, gold, 1, now())
            on duplicate key update TotalAmount = TotalAmount + price, TotalScore = TotalScore + gold,
                PayTimes = PayTimes + 1, LastPayDate = now();
            set ErrDescribe = '', RETURN_VALUE = 0;
            select m.UserID, m.UserName as Accounts, SerialID as SerialID, gold as CardGold, m.Score, m.InsureScore
            from Members m where m.UserID = uid;
        end if;
    end if;
end //

-- 充值卡充值（RecordPrimaryDB 的入口，同 GSP_FilledLiveCard）
create procedure USP_GS_FilledLivcard(in OperUserID int, in SerialNumber varchar(50), in Password varchar(64),
    in Accounts varchar(50), in strClientIP varchar(50), out strErrorDescribe varchar(100))
begin
    declare rv int;
    call GSP_FilledLiveCard(OperUserID, SerialNumber, Password, Accounts, strClientIP, strErrorDescribe, rv);
end //

-- 银行存款（钱包 → 银行）：ReturnValue 0 成功（返回用户财富），1 用户不存在，2 金额低于最低交易额，3 钱包分不足
create procedure USP_GP_UserSaveScoreByGameID(in dwUserID int, in lTradeGameFee bigint, in lTradeScore bigint,
    in strClientIP varchar(50), in strNote varchar(200), out strErrorDescribe varchar(100), out ReturnValue int)
begin
    declare gold bigint default null;
    declare bank bigint;
    declare account varchar(50);
    select m.Score, m.InsureScore, m.UserName into gold, bank, account from Members m where m.UserID = dwUserID;
    if gold is null then
        set strErrorDescribe = '用户不存在', ReturnValue = 1;
    elseif lTradeScore <= 0 or lTradeScore < lTradeGameFee then
        set strErrorDescribe = concat('存款金额不能少于', greatest(lTradeGameFee, 1)), ReturnValue = 2;
    else
        update Members m set m.Score = m.Score - lTradeScore, m.InsureScore = m.InsureScore + lTradeScore
        where m.UserID = dwUserID and m.Score >= lTradeScore;
        if row_count() = 0 then
            set strErrorDescribe = '游戏币不足，存款失败', ReturnValue = 3;
        else
            insert into RecordUserInsure(SourceUserID, SourceGold, SourceBank, TargetUserID, TargetGold, TargetBank,
                SwapScore, TradeType, ClientIP, CollectNote, DestAccount)
            values (dwUserID, gold, bank, dwUserID, gold, bank, lTradeScore, 1, coalesce(strClientIP, ''), coalesce(strNote, ''), account);
            set strErrorDescribe = '', ReturnValue = 0;
            select * from GameScoreInfo g where g.UserID = dwUserID;
        end if;
    end if;
end //

-- 银行取款（银行 → 钱包）：ReturnValue 0 成功（返回用户财富），1 用户不存在，2 银行密码错误，3 金额低于最低交易额，4 银行分不足
create procedure USP_GP_UserTakeScoreByGameID(in dwUserID int, in strPassword varchar(64), in lTradeGameFee int,
    in lTradeScore int, in strClientIP varchar(50), in strNote varchar(200), out strErrorDescribe varchar(100), out ReturnValue int)
begin
    declare gold bigint default null;
    declare bank bigint;
    declare pwd varchar(64);
    declare account varchar(50);
    select m.Score, m.InsureScore, m.BankPassword, m.UserName into gold, bank, pwd, account from Members m where m.UserID = dwUserID;
    if gold is null then
        set strErrorDescribe = '用户不存在', ReturnValue = 1;
    elseif pwd <> coalesce(strPassword, '') then
        set strErrorDescribe = '银行密码错误', ReturnValue = 2;
    elseif lTradeScore <= 0 or lTradeScore < lTradeGameFee then
        set strErrorDescribe = concat('取款金额不能少于', greatest(lTradeGameFee, 1)), ReturnValue = 3;
    else
        update Members m set m.InsureScore = m.InsureScore - lTradeScore, m.Score = m.Score + lTradeScore
        where m.UserID = dwUserID and m.InsureScore >= lTradeScore;
        if row_count() = 0 then
            set strErrorDescribe = '银行存款不足，取款失败', ReturnValue = 4;
        else
            insert into RecordUserInsure(SourceUserID, SourceGold, SourceBank, TargetUserID, TargetGold, TargetBank,
                SwapScore, TradeType, ClientIP, CollectNote, DestAccount)
            values (dwUserID, gold, bank, dwUserID, gold, bank, lTradeScore, 3, coalesce(strClientIP, ''), coalesce(strNote, ''), account);
            set strErrorDescribe = '', ReturnValue = 0;
            select * from GameScoreInfo g where g.UserID = dwUserID;
        end if;
    end if;
end //

-- 银行转账（银行 → 对方银行）：ReturnValue 0 成功，1 转出用户不存在，2 银行密码错误，3 接收用户不存在，
-- 4 不能转给自己，5 金额低于最低交易额，6 银行分不足
create procedure USP_GS_UserInsureTransfer(in SourceUserID int, in strPassword varchar(64), in TargetUserID int,
    in lTradeGameFee bigint, in lTradeScore bigint, in strClientIP varchar(50), in strNote varchar(200), in TradeType int,
    out strErrorDescribe varchar(127), out ReturnValue int)
begin
    declare sgold bigint default null;
    declare sbank bigint;
    declare pwd varchar(64);
    declare tgold bigint default null;
    declare tbank bigint;
    declare taccount varchar(50);
    select m.Score, m.InsureScore, m.BankPassword into sgold, sbank, pwd from Members m where m.UserID = SourceUserID;
    select m.Score, m.InsureScore, m.UserName into tgold, tbank, taccount from Members m where m.UserID = TargetUserID;
    if sgold is null then
        set strErrorDescribe = '转出用户不存在', ReturnValue = 1;
    elseif pwd <> coalesce(strPassword, '') then
        set strErrorDescribe = '银行密码错误', ReturnValue = 2;
    elseif tgold is null then
        set strErrorDescribe = '接收用户不存在', ReturnValue = 3;
    elseif SourceUserID = TargetUserID then
        set strErrorDescribe = '不能给自己转账', ReturnValue = 4;
    elseif lTradeScore <= 0 or lTradeScore < lTradeGameFee then
        set strErrorDescribe = concat('转账金额不能少于', greatest(lTradeGameFee, 1)), ReturnValue = 5;
    else
        update Members m set m.InsureScore = m.InsureScore - lTradeScore
        where m.UserID = SourceUserID and m.InsureScore >= lTradeScore;
        if row_count() = 0 then
            set strErrorDescribe = '银行存款不足，转账失败', ReturnValue = 6;
        else
            update Members m set m.InsureScore = m.InsureScore + lTradeScore where m.UserID = TargetUserID;
            insert into RecordUserInsure(SourceUserID, SourceGold, SourceBank, TargetUserID, TargetGold, TargetBank,
                SwapScore, TradeType, ClientIP, CollectNote, DestAccount)
            values (SourceUserID, sgold, sbank, TargetUserID, tgold, tbank, lTradeScore, TradeType, coalesce(strClientIP, ''),
                coalesce(strNote, ''), taccount);
            set strErrorDescribe = '转账成功', ReturnValue = 0;
        end if;
    end if;
end //

-- 转盘抽奖：Result 0 中奖（奖品数量减一，写抽奖记录），1 用户不存在，2 转盘不存在或奖品已抽完，3 抽奖次数已用完
create procedure pweMsPageShengLingGunshaizi(in userId int, in RouletteId int, in userIp varchar(50))
begin
    declare gift varchar(50) default null;
    declare giftCount int;
    declare limitTimes int;
    if not exists (select 1 from Members m where m.UserID = userId) then
        select 1 as Result, '用户不存在' as Msg;
    else
        select r.GiftName, r.GiftCount, r.LimitFrequency into gift, giftCount, limitTimes
        from QPRouletteConfigInfo r where r.Id = RouletteId and r."Count" > 0;
        if gift is null then
            select 2 as Result, '奖品已抽完' as Msg;
        elseif (select count(*) from QPLuckDrawInfo u where u.RouletteId = RouletteId and u.UserId = userId) >= limitTimes then
            select 3 as Result, '抽奖次数已用完' as Msg;
        else
            update QPRouletteConfigInfo r set r."Count" = r."Count" - 1 where r.Id = RouletteId and r."Count" > 0;
            if row_count() = 0 then
                select 2 as Result, '奖品已抽完' as Msg;
            else
                insert into QPLuckDrawInfo(RouletteId, UserId, GiftName, GiftCount, UserIp)
                values (RouletteId, userId, gift, giftCount, coalesce(userIp, ''));
                select 0 as Result, '恭喜中奖' as Msg, gift as GiftName, giftCount as GiftCount,
                       (select r."Count" from QPRouletteConfigInfo r where r.Id = RouletteId) as RemainCount;
            end if;
        end if;
    end if;
end //

-- 官网WAP：一条新闻
create procedure bp_B_GetWapNewsById(in Id int)
begin
    select * from VIEW_GetWapNews n where n.NewId = Id;
end //

-- 分数排行榜前20名
create procedure GSP_WEB_ScoreRanking_A()
begin
    select row_number() over (order by m.Score desc, m.UserID) as RankID, m.UserID, m.UserName, m.NickName, m.Score
    from Members m order by m.Score desc, m.UserID limit 20;
end //

-- 代理下会员的分数排行榜前20名
create procedure GSP_WEB_ScoreRanking_B(in ProxyId int)
begin
    select row_number() over (order by m.Score desc, m.UserID) as RankID, m.UserID, m.UserName, m.NickName, m.Score
    from Members m where m.belongsAgent = ProxyId order by m.Score desc, m.UserID limit 20;
end //

-- 输分排行榜：代理的会员当天输分最多的前10名（Score 为当天输赢合计）
create procedure TMG_USER_byproxy_Loserank(in ProxyId int)
begin
    select row_number() over (order by sum(r.ChangeMoney), m.UserID) as RankID, m.UserID, m.UserName,
           sum(r.ChangeMoney) as Score, count(*) as GameCount
    from GameRecord r join Members m on m.UserID = r.UserID
    where m.belongsAgent = ProxyId and r.RecordTime >= curdate() and r.RecordTime < curdate() + interval 1 day
    group by m.UserID, m.UserName
    having sum(r.ChangeMoney) < 0
    order by Score, m.UserID limit 10;
end //

-- 会员游戏调控列表：代理 Sender 的会员（UserID 0 为全部）；Vip 按调控值分档：
-- 1 获利(高频) >= 50，2 中频 20～49，3 普通 -19～19，4 低频 -49～-20，5 亏损 <= -50，0 全部
create procedure TMG_PROXY_REPROT_USER_GETUSERGAMECONTROL(in Sender int, in UserID int, in Vip int,
    in StartIndex int, in EndIndex int, in DoCount smallint)
begin
    if DoCount = 1 then
        select count(*) from (
            select case when m.ControlValue >= 50 then 1 when m.ControlValue >= 20 then 2 when m.ControlValue > -20 then 3
                        when m.ControlValue > -50 then 4 else 5 end as VipLevel
            from Members m where m.belongsAgent = Sender and (UserID = 0 or m.UserID = UserID)
        ) t where Vip = 0 or t.VipLevel = Vip;
    else
        select * from (
            select row_number() over (order by t.UserID) as RowNum, t.* from (
                select m.UserID, m.UserName, m.NickName, m.ControlValue,
                       case when m.ControlValue >= 50 then 1 when m.ControlValue >= 20 then 2 when m.ControlValue > -20 then 3
                            when m.ControlValue > -50 then 4 else 5 end as VipLevel,
                       m.Score, m.InsureScore, m.totalWin, m.Disabled
                from Members m where m.belongsAgent = Sender and (UserID = 0 or m.UserID = UserID)
            ) t where Vip = 0 or t.VipLevel = Vip
        ) p where p.RowNum between StartIndex and EndIndex order by p.RowNum;
    end if;
end //

-- 代理取消其会员待处理的支付单：ReturnValue 0 成功，-1 处理失败（订单不存在、不属于该代理或会员、已处理）
create procedure tmg_pay_dealwithPayOrder(out ReturnValue smallint, in IP varchar(50), in CancelRemark varchar(200),
    in operatorId int, in OperatorType smallint, in OrderId int, in DataUserId int)
begin
    declare uid int default null;
    declare otype int;
    declare amount bigint;
    select o.UserId, o.OrderType, o.GameAmount into uid, otype, amount from PayOrder o
    where o.OrderId = OrderId and o.ProxyId = operatorId and o.OrderStatus = 0 and (DataUserId = -1 or o.UserId = DataUserId) for update;
    if uid is null then
        set ReturnValue = -1;
    else
        update PayOrder o set o.OrderStatus = -1, o.CancelRemark = coalesce(CancelRemark, ''), o.HandleTime = now(),
            o.HandlerUserAccount = coalesce((select p.account from Proxy p where p.ProxyID = operatorId), '')
        where o.OrderId = OrderId;
        -- 取消提现单：退回提交时扣住的分
        if otype = 201 then
            update Members m set m.Score = m.Score + amount where m.UserID = uid;
        end if;
        set ReturnValue = 0;
    end if;
end //

-- 自动发奖（夜间定时器）：代理按分成比例(assignProportion %)得到其会员未结算的税收，会员的未结算税收清零
create procedure USP_DealWaterDataToProxy_Plan()
begin
    drop temporary table if exists PlanWater;
    create temporary table PlanWater as
    select p.ProxyID, sum(m.tmpTax) as MemberTax, p.assignProportion as Proportion,
           floor(sum(m.tmpTax) * p.assignProportion / 100) as Bonus
    from Members m join Proxy p on p.ProxyID = m.belongsAgent
    where m.tmpTax > 0
    group by p.ProxyID, p.assignProportion;
    insert into ProxyWaterRecord(ProxyID, MemberTax, Proportion, Bonus) select ProxyID, MemberTax, Proportion, Bonus from PlanWater;
    update Proxy p join PlanWater w on w.ProxyID = p.ProxyID set p.score = p.score + w.Bonus, p.allTax = p.allTax + w.Bonus;
    update Members m join PlanWater w on w.ProxyID = m.belongsAgent set m.tmpTax = 0 where m.tmpTax > 0;
    drop temporary table PlanWater;
end //

-- 会员分数结算（夜间定时器）：把上次结算后的游戏记录计入会员的输赢、税收与未结算税收
create procedure USP_DealMemberScore_Plan()
begin
    declare lastId int default 0;
    declare maxId int;
    select coalesce(max(e.LastRecordID), 0) into lastId from PlanExecRecord e where e.PlanName = 'DealMemberScore';
    select coalesce(max(r.RecordID), lastId) into maxId from GameRecord r;
    update Members m join (
        select r.UserID, sum(r.ChangeMoney) as Win, sum(r.Revenue) as Tax
        from GameRecord r where r.RecordID > lastId and r.RecordID <= maxId group by r.UserID
    ) g on g.UserID = m.UserID
    set m.totalWin = m.totalWin + g.Win, m.Revenue = m.Revenue + g.Tax, m.tmpTax = m.tmpTax + g.Tax, m.allTax = m.allTax + g.Tax;
    insert into PlanExecRecord(PlanName, LastRecordID, ExecTime) values ('DealMemberScore', maxId, now())
    on duplicate key update LastRecordID = maxId, ExecTime = now();
end //

-- 游戏客户端提交的充值/提现单（OrderType 200 充值，201 提现；OrderStatus 0 待处理）：orderId 新订单号，会员不存在为0
create procedure PR_AddPayOrder_v2(in orderNo varchar(50), in userid int, in orderStatus smallint, in payamount int,
    in gameAmount bigint, in threeOrderNo varchar(50), in orderType smallint, in submitRemark varchar(200), out orderId int)
begin
    declare pid int default null;
    select m.belongsAgent into pid from Members m where m.UserID = userid;
    if pid is null or (orderType = 201 and orderStatus = 0
                       and (select m.Score from Members m where m.UserID = userid) < gameAmount) then
        set orderId = 0;
    else
        -- 提现单提交时先扣住会员的分，取消时退回
        if orderType = 201 and orderStatus = 0 then
            update Members m set m.Score = m.Score - gameAmount where m.UserID = userid;
        end if;
        insert into PayOrder(OrderNo, UserId, ProxyId, OrderStatus, PayAmount, GameAmount, ThreeOrderNo, OrderType, submitRemark)
        values (orderNo, userid, pid, orderStatus, payamount, gameAmount, coalesce(threeOrderNo, ''), orderType, coalesce(submitRemark, ''));
        set orderId = last_insert_id();
    end if;
end //

delimiter ;
