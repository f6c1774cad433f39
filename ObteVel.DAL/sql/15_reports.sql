-- ObteVel database: profit and bonus reports, sending a dividend to a sub-proxy, game records, members' locked game score.
-- Figures come from the game server's GameRecord rows: ChangeMoney 会员输赢（税后，赢为正），Revenue 税收。
-- 代理一方：输赢 ProxyWinScore = -(ChangeMoney + Revenue)，税收 ProxyRevenue = Revenue，合计 = -ChangeMoney。
-- handleType（分红依据）：0 按输赢，1 按税收，其它（-1）输赢加税收；分红 = 依据 × 分红比例 assignProportion（代理页面录入）/ 100（取整）。
-- 一个代理的数字含其全部下级代理的会员（vProxyLowerUsers）。

-- 代理红利发放记录：上级代理 belongsAgent 给直属下级代理 ProxyID 发放，每次结算上次发放以来（StartTime 不含，NULL 为不限）
-- 到发放时刻 EndTime（含）下级代理树的输赢与税收 WinLost
create table ProxyBonusRecord (
    ID int not null auto_increment primary key,
    belongsAgent int not null,
    ProxyID int not null,
    StartTime datetime null,
    EndTime datetime not null,
    WinLost bigint not null default 0,
    ProfitProportion int not null default 0,
    BonusScore bigint not null default 0,
    SrcScore bigint not null default 0,
    IP varchar(50) not null default '',
    CreateTime datetime not null default current_timestamp,
    key (belongsAgent),
    key (ProxyID)
);

-- 会员游戏锁分（游戏服务器写入）：会员进入游戏房间时写一行，离开时删除；锁定的是会员的游戏分
create table GameScoreLocker (
    UserID int not null primary key,
    KindID int not null,
    ServerID int not null default 0,
    EnterIP varchar(50) not null default '',
    EnterMachine varchar(50) not null default '',
    CollectDate datetime not null default current_timestamp
);

delimiter //

-- 报表的截止时间：只有日期（0 点）时含当日整天，否则含该秒；返回不含的上界
create function fn_ReportEnd(t datetime) returns datetime deterministic
begin
    return case when t = date(t) then t + interval 1 day else t + interval 1 second end;
end //

-- 代理分红列表：本代理 proxyId 树内，searchProxyId > 0 查该代理，proxyAccount 查该账号，否则本代理（第一行）与其直属下级代理；
-- 每个代理按其全部下级会员在时段内（空为不限，截止日含当日）的游戏记录统计：会员输赢 MemberWinScore、会员税收 MemberRevenue、
-- 代理输赢 ProxyWinScore、代理税收 ProxyRevenue、分红依据 ProfitScore（按 handleType）、分红 TotalProfit；
-- doCount 1 返回条数；startIndex、endIndex 为从 1 起的行号（startIndex 0 不分页）；
-- 第二个表为本代理的汇总：StatWinLost 分红依据，RecNextProxy（= ParentTotalProfit2）本代理分红，StatParentProfit 上级所得，
-- ParentTotalProfitWinLost2 直属下级代理分红合计
create procedure USP_FindProxyDividendList(in proxyId int, in startDate datetime, in endDate datetime, in searchProxyId int,
    in proxyAccount varchar(50), in handleType int, in startIndex int, in endIndex int, in doCount int, in OrderByStr varchar(200))
begin
    declare pid int default proxyId;
    drop temporary table if exists tmp_dividend;
    create temporary table tmp_dividend as
    select d.*, cast(truncate(d.ProfitScore * d.ProfitProportion / 100, 0) as signed) as TotalProfit
    from (select p.ProxyID, p.account, p.name, p.ProxyLevel, p.belongsAgent, p.assignProportion as ProfitProportion,
                 cast(ifnull(sum(g.ChangeMoney), 0) as signed) as MemberWinScore,
                 cast(ifnull(sum(g.Revenue), 0) as signed) as MemberRevenue,
                 cast(-ifnull(sum(g.ChangeMoney + g.Revenue), 0) as signed) as ProxyWinScore,
                 cast(ifnull(sum(g.Revenue), 0) as signed) as ProxyRevenue,
                 cast(ifnull(case handleType when 0 then -sum(g.ChangeMoney + g.Revenue) when 1 then sum(g.Revenue)
                                             else -sum(g.ChangeMoney) end, 0) as signed) as ProfitScore
          from vProxyLowerUsers s
          join Proxy p on p.ProxyID = s.LowerUserId
          left join vProxyLowerUsers l on l.ProxyId = p.ProxyID
          left join Members m on m.belongsAgent = l.LowerUserId
          left join GameRecord g on g.UserID = m.UserID
              and (startDate is null or g.RecordTime >= startDate) and (endDate is null or g.RecordTime < fn_ReportEnd(endDate))
          where s.ProxyId = pid
          group by p.ProxyID, p.account, p.name, p.ProxyLevel, p.belongsAgent, p.assignProportion) d;

    set @dv_pid = pid, @dv_search = searchProxyId, @dv_account = ifnull(proxyAccount, ''), @dv_start = startIndex, @dv_end = endIndex;
    set @dv_from = ' from tmp_dividend d where case when @dv_search > 0 then d.ProxyID = @dv_search
        when @dv_account <> '''' then d.account = @dv_account else d.ProxyID = @dv_pid or d.belongsAgent = @dv_pid end';
    if doCount = 1 then
        set @dv_sql = concat('select count(*)', @dv_from);
    else
        set @dv_sql = concat('select * from (select d.*, row_number() over (order by ',
            case when trim(ifnull(OrderByStr, '')) <> '' and OrderByStr regexp '^[ A-Za-z0-9_.,]+$' then OrderByStr
                 else 'd.ProxyID <> @dv_pid, d.ProxyID' end,
            ') as RowNum', @dv_from, ') t where @dv_start <= 0 or t.RowNum between @dv_start and @dv_end order by t.RowNum');
    end if;
    prepare dv_stmt from @dv_sql;
    execute dv_stmt;
    deallocate prepare dv_stmt;

    if doCount <> 1 then
        select cast(ifnull(sum(case when d.ProxyID = pid then d.ProfitScore end), 0) as signed) as StatWinLost,
               cast(ifnull(sum(case when d.ProxyID = pid then d.TotalProfit end), 0) as signed) as RecNextProxy,
               cast(ifnull(sum(case when d.ProxyID = pid then d.TotalProfit end), 0) as signed) as ParentTotalProfit2,
               cast(ifnull(sum(case when d.ProxyID = pid then d.ProfitScore - d.TotalProfit end), 0) as signed) as StatParentProfit,
               cast(ifnull(sum(case when d.belongsAgent = pid and d.ProxyID <> pid then d.TotalProfit end), 0) as signed) as ParentTotalProfitWinLost2
        from tmp_dividend d;
    end if;
    drop temporary table tmp_dividend;
end //

-- 会员输赢统计：代理 proxyId 树内（searchProxyId > 0 或 proxyAccount 给出时为该代理的树）在时段内有游戏记录的会员，
-- searchType > 0 只算该游戏（KindID）；每个会员一行：局数 GameCount、下注 BetScore、输赢 WinScore、税收 Revenue、
-- 代理输赢 ProxyWinScore、分红依据 ProfitScore（按 handleType）；doCount 1 返回条数，否则为 startIndex 到 endIndex 行，
-- 第二个表为汇总：WinGold 会员输赢，winTaxGold 会员税收，ParProfit 该代理的分红，DownBonus 该代理时段内发给下级代理的红利
create procedure USP_FindMemberScoreStatics(in proxyId int, in startDate datetime, in endDate datetime, in searchProxyId int,
    in proxyAccount varchar(50), in handleType int, in startIndex int, in endIndex int, in doCount int, in searchType int,
    in OrderByStr varchar(200))
begin
    declare pid int default proxyId;
    declare target int default pid;
    if searchProxyId > 0 then
        set target = searchProxyId;
    elseif ifnull(proxyAccount, '') <> '' then
        set target = ifnull((select p.ProxyID from Proxy p where p.account = proxyAccount), 0);
    end if;
    if not exists (select 1 from vProxyLowerUsers k where k.ProxyId = pid and k.LowerUserId = target) then
        set target = 0;
    end if;

    drop temporary table if exists tmp_member_stat;
    create temporary table tmp_member_stat as
    select m.UserID, m.UserName, m.NickName, m.belongsAgent as ProxyID, p.account as ProxyAccount, count(*) as GameCount,
           cast(sum(g.BetScore) as signed) as BetScore, cast(sum(g.ChangeMoney) as signed) as WinScore,
           cast(sum(g.Revenue) as signed) as Revenue, cast(-sum(g.ChangeMoney + g.Revenue) as signed) as ProxyWinScore,
           cast(case handleType when 0 then -sum(g.ChangeMoney + g.Revenue) when 1 then sum(g.Revenue)
                                else -sum(g.ChangeMoney) end as signed) as ProfitScore
    from vProxyLowerUsers l
    join Members m on m.belongsAgent = l.LowerUserId
    join Proxy p on p.ProxyID = m.belongsAgent
    join GameRecord g on g.UserID = m.UserID
    where l.ProxyId = target and (searchType <= 0 or g.KindID = searchType)
      and (startDate is null or g.RecordTime >= startDate) and (endDate is null or g.RecordTime < fn_ReportEnd(endDate))
    group by m.UserID, m.UserName, m.NickName, m.belongsAgent, p.account;

    call TMG_PageQuery_MemberScore('select * from tmp_member_stat', startIndex, endIndex, doCount, OrderByStr, 'ProfitScore desc, UserID');
    if doCount <> 1 then
        select cast(ifnull(sum(s.WinScore), 0) as signed) as WinGold, cast(ifnull(sum(s.Revenue), 0) as signed) as winTaxGold,
               cast(truncate(ifnull(sum(s.ProfitScore), 0) * ifnull((select p.assignProportion from Proxy p where p.ProxyID = target), 0) / 100, 0)
                    as signed) as ParProfit,
               cast(ifnull((select sum(b.BonusScore) from ProxyBonusRecord b where b.belongsAgent = target
                                and (startDate is null or b.CreateTime >= startDate)
                                and (endDate is null or b.CreateTime < fn_ReportEnd(endDate))), 0) as signed) as DownBonus
        from tmp_member_stat s;
    end if;
    drop temporary table tmp_member_stat;
end //

-- 给直属下级代理发红利：结算下级代理上次领取以来其代理树会员的输赢与税收（-ChangeMoney），乘其分红比例，
-- 从发放方余额转到领取方余额，写发放记录与操作日志
-- isOK 0 成功，1 未设置分红比例，2 发放方余额不足，3 不是直属下级代理，4 没有可发的红利（结算结果不为正）
create procedure USP_SendProxyBonus(in Sender int, in Receiver int, in IP varchar(50), out isOK int)
begin
    declare senderScore bigint default null;
    declare ratio int default null;
    declare parent int default null;
    declare receiverScore bigint default null;
    declare receiverAccount varchar(50);
    declare lastEnd datetime default null;
    declare endAt datetime default now();
    declare winLost bigint default 0;
    declare bonus bigint default 0;
    start transaction;
    select p.score into senderScore from Proxy p where p.ProxyID = Sender for update;
    select p.assignProportion, p.belongsAgent, p.score, p.account into ratio, parent, receiverScore, receiverAccount
    from Proxy p where p.ProxyID = Receiver for update;
    if senderScore is null or parent is null or parent <> Sender or Receiver = Sender then
        set isOK = 3;
    elseif ratio <= 0 then
        set isOK = 1;
    else
        select max(b.EndTime) into lastEnd from ProxyBonusRecord b where b.ProxyID = Receiver;
        select cast(-ifnull(sum(g.ChangeMoney), 0) as signed) into winLost
        from vProxyLowerUsers l
        join Members m on m.belongsAgent = l.LowerUserId
        join GameRecord g on g.UserID = m.UserID
        where l.ProxyId = Receiver and (lastEnd is null or g.RecordTime > lastEnd) and g.RecordTime <= endAt;
        set bonus = truncate(winLost * ratio / 100, 0);
        if bonus <= 0 then
            set isOK = 4;
        elseif senderScore < bonus then
            set isOK = 2;
        else
            update Proxy p set p.score = p.score - bonus where p.ProxyID = Sender;
            update Proxy p set p.score = p.score + bonus where p.ProxyID = Receiver;
            insert into ProxyBonusRecord(belongsAgent, ProxyID, StartTime, EndTime, WinLost, ProfitProportion, BonusScore, SrcScore, IP, CreateTime)
            values (Sender, Receiver, lastEnd, endAt, winLost, ratio, bonus, receiverScore, ifnull(IP, ''), endAt);
            insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
            values (Sender, '发红利', concat('给代理 ', receiverAccount, ' 发放红利 ', bonus, '（输赢 ', winLost, '，分红比例 ', ratio, '%）'),
                    ifnull(IP, ''), receiverAccount, endAt);
            set isOK = 0;
        end if;
    end if;
    commit;
end //

-- 红利发放明细：belongsAgent 发给直属下级代理的红利，ProxyID 非空非 0 时只查该代理，发放时间在 startTime 到 EndTime（截止日含当日）；
-- isSummary 1 按下级代理汇总（BonusCount 次数、WinLost、BonusScore 合计、LastTime 最后发放时间）；
-- doCount 1 返回条数，否则为 startIndex 到 endIndex 行
create procedure USP_FindDayWaterBettingResult(in belongsAgent int, in ProxyID int, in startTime datetime, in EndTime datetime,
    in startIndex int, in endIndex int, in doCount smallint, in isSummary boolean, in OrderByStr varchar(200))
begin
    declare sender int default belongsAgent;
    declare receiver int default ifnull(ProxyID, 0);
    declare fromTime datetime default ifnull(startTime, '1900-01-01');
    declare toTime datetime default fn_ReportEnd(ifnull(EndTime, now()));
    drop temporary table if exists tmp_bonus;
    if isSummary then
        create temporary table tmp_bonus as
        select b.ProxyID, p.account, p.name, count(*) as BonusCount, cast(sum(b.WinLost) as signed) as WinLost,
               cast(sum(b.BonusScore) as signed) as BonusScore, max(b.CreateTime) as LastTime
        from ProxyBonusRecord b left join Proxy p on p.ProxyID = b.ProxyID
        where b.belongsAgent = sender and (receiver = 0 or b.ProxyID = receiver) and b.CreateTime >= fromTime and b.CreateTime < toTime
        group by b.ProxyID, p.account, p.name;
    else
        create temporary table tmp_bonus as
        select b.ID, b.ProxyID, p.account, p.name, b.StartTime, b.EndTime, b.WinLost, b.ProfitProportion, b.BonusScore,
               b.SrcScore, b.IP, b.CreateTime
        from ProxyBonusRecord b left join Proxy p on p.ProxyID = b.ProxyID
        where b.belongsAgent = sender and (receiver = 0 or b.ProxyID = receiver) and b.CreateTime >= fromTime and b.CreateTime < toTime;
    end if;
    call TMG_PageQuery_MemberScore('select * from tmp_bonus', startIndex, endIndex, doCount, OrderByStr,
                                   if(isSummary, 'BonusScore desc, ProxyID', 'CreateTime desc, ID desc'));
    drop temporary table tmp_bonus;
end //

-- 会员游戏记录：代理 ProxyId 树内（SubProxyId > 0 时为该代理的树）的会员，UserID > 0 / UserName（账号或昵称）查该会员，
-- GameID > 0 查该游戏（KindID 或游戏的 NameID），时间 BeginTime 到 EndTime（截止日含当日）；
-- DoCount 1 返回条数，否则为 StartIndex 到 EndIndex 行，第二个表为合计：TotalBetScore、TotalChangeMoney 输赢、
-- TotalRevenue 税收（TotalTax 同值，页面各读其一）
create procedure TMG_PROXY_Report_member_DetailRecord(in ProxyId int, in SubProxyId int, in UserID int, in UserName varchar(50),
    in GameID int, in BeginTime datetime, in EndTime datetime, in StartIndex int, in EndIndex int, in DoCount smallint,
    in OrderByStr varchar(200))
begin
    declare pid int default ProxyId;
    declare target int default case when SubProxyId > 0 then SubProxyId else ProxyId end;
    declare uid int default ifnull(UserID, 0);
    declare uname varchar(50) default ifnull(UserName, '');
    if not exists (select 1 from vProxyLowerUsers k where k.ProxyId = pid and k.LowerUserId = target) then
        set target = 0;
    end if;
    drop temporary table if exists tmp_game_record;
    create temporary table tmp_game_record as
    select g.RecordID, g.UserID, m.UserName, m.NickName, m.belongsAgent as ProxyID, p.account as ProxyAccount, g.KindID,
           k.ComName as GameName, g.ServerID, r.ServerName, g.BetScore, g.ChangeMoney, g.Revenue, g.RecordTime
    from vProxyLowerUsers l
    join Members m on m.belongsAgent = l.LowerUserId
    join GameRecord g on g.UserID = m.UserID
    left join Proxy p on p.ProxyID = m.belongsAgent
    left join GameGame k on k.KindID = g.KindID
    left join GameRoomInfo r on r.ServerID = g.ServerID
    where l.ProxyId = target and (uid <= 0 or g.UserID = uid) and (uname = '' or m.UserName = uname or m.NickName = uname)
      and (GameID <= 0 or g.KindID = GameID or k.NameID = GameID)
      and g.RecordTime >= BeginTime and g.RecordTime < fn_ReportEnd(EndTime);
    call TMG_PageQuery_MemberScore('select * from tmp_game_record', StartIndex, EndIndex, DoCount, OrderByStr, 'RecordTime desc, RecordID desc');
    if DoCount <> 1 then
        select cast(ifnull(sum(t.BetScore), 0) as signed) as TotalBetScore, cast(ifnull(sum(t.ChangeMoney), 0) as signed) as TotalChangeMoney,
               cast(ifnull(sum(t.Revenue), 0) as signed) as TotalRevenue, cast(ifnull(sum(t.Revenue), 0) as signed) as TotalTax
        from tmp_game_record t;
    end if;
    drop temporary table tmp_game_record;
end //

-- 会员游戏锁分：代理树内正在游戏房间中的会员（GameScoreLocker），按锁定的游戏分 LockScore 从高到低；
-- doCount 1 返回条数，否则为 startIndex 到 endIndex 行
create procedure tmg_proxy_byproxy_getranking(in proxyID int, in startIndex int, in endIndex int, in doCount int)
begin
    declare pid int default proxyID;
    drop temporary table if exists tmp_locker;
    create temporary table tmp_locker as
    select c.UserID, m.UserName, m.NickName, m.belongsAgent as ProxyID, p.account as ProxyAccount, c.KindID, k.ComName as GameName,
           c.ServerID, r.ServerName, m.Score as LockScore, m.InsureScore, c.EnterIP, c.CollectDate
    from GameScoreLocker c
    join Members m on m.UserID = c.UserID
    join vProxyLowerUsers l on l.LowerUserId = m.belongsAgent and l.ProxyId = pid
    left join Proxy p on p.ProxyID = m.belongsAgent
    left join GameGame k on k.KindID = c.KindID
    left join GameRoomInfo r on r.ServerID = c.ServerID;
    call TMG_PageQuery_MemberScore('select * from tmp_locker', startIndex, endIndex, doCount, null, 'LockScore desc, UserID');
    drop temporary table tmp_locker;
end //

delimiter ;
