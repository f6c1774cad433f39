-- ObteVel database: proxy home (dashboard, ranks, profit, news) and members (list, totals, add, edit).

-- 会员是否在线（游戏服务器写入）
alter table Members add column IsOnLine boolean not null default 0;

-- 代理及其全部下级代理（含自身）：ProxyId 的下级 LowerUserId
create view vProxyLowerUsers as
with recursive t(ProxyId, LowerUserId) as (
    select ProxyID, ProxyID from Proxy
    union all
    select t.ProxyId, p.ProxyID from t join Proxy p on p.belongsAgent = t.LowerUserId
)
select ProxyId, LowerUserId from t;

-- 会员资料与统计：上分、下分（代理对会员的上下分记录），税收、输赢（游戏记录）
create view vProxyMemberInfo as
select m.UserID, m.UserName, m.NickName, m.RealName, m.QQ as IM, m.Phone as Cellphone,
       m.belongsAgent as ProxyId, p.account as Proxy, m.RecommendUserName,
       m.Score, m.InsureScore,
       cast(ifnull((select sum(c.ChangeScore) from ScoreChangeRecord c
                    where c.Type = 0 and c.Target = m.UserID and c.Calculated = 0), 0) as signed) as UpScore,
       cast(ifnull((select sum(abs(c.ChangeScore)) from ScoreChangeRecord c
                    where c.Type = 0 and c.Target = m.UserID and c.Calculated in (1, 2)), 0) as signed) as DownScore,
       cast(ifnull((select sum(g.Revenue) from GameRecord g where g.UserID = m.UserID), 0) as signed) as Tax,
       cast(ifnull((select sum(g.ChangeMoney) from GameRecord g where g.UserID = m.UserID), 0) as signed) as TotalWin,
       m.Disabled, m.Disabled as Nullity, m.IsOnLine, m.RegisterDate
from Members m left join Proxy p on p.ProxyID = m.belongsAgent;

-- 新闻公告（官网库 ElraVelForeign_Web 的新闻表）：N_Class 3 为代理公告
create table WapNews (
    NewId int not null auto_increment primary key,
    N_Title varchar(500) not null,
    N_Summary varchar(500) not null default '',
    N_Content text null,
    DateTime datetime not null default current_timestamp,
    Url varchar(100) not null default '',
    N_ShowType int not null default 0,
    ImageUrl varchar(200) not null default '',
    N_Class int not null default 0
);

create view VIEW_GetWapNews as
select NewId, N_Title, N_Summary, DateTime, Url, N_ShowType, ImageUrl, N_Class from WapNews;

insert into WapNews(N_Title, N_Summary, N_Class) values ('欢迎使用代理商后台', '会员、代理、上下分与报表都在左侧菜单中', 3);

delimiter //

-- 代理概况：modelType 0 本代理（直属会员与直属下级代理），1 含全部下级代理
-- 活跃会员：近7日有游戏记录的会员；在线会员：游戏服务器标记在线的会员
-- 今日注册会员、充值与提现单数及其中已完成的单数（手机版母版页读）
-- 手机版首页另读：Members、activeMembers、ProxyAllScore（同会员数、活跃会员、下级代理余额），会员总水位 MemberAllTax、
-- 下级代理总水位 ProxyAllTax（会员、下级代理的会员游戏记录的税收），个人盈利 MyProfit（本代理已得的抽水 allTax），
-- 下级代理总盈利 ProxyAllSendProfit（下级代理已得的抽水之和）
create procedure USP_DealProxyOutlook(in ProxyId int, in modelType int)
begin
    declare pid int default ProxyId;
    drop temporary table if exists tmp_outlook_proxy;
    create temporary table tmp_outlook_proxy (ProxyID int primary key);
    insert into tmp_outlook_proxy
    select l.LowerUserId from vProxyLowerUsers l join Proxy p on p.ProxyID = l.LowerUserId
    where l.ProxyId = pid and (modelType = 1 or p.ProxyID = pid or p.belongsAgent = pid);

    select x.*, x.MemberCount as Members, x.ActiveMemberCount as activeMembers, x.ProxyTotalScore as ProxyAllScore from (
    select (select count(*) from Members m join tmp_outlook_proxy t on t.ProxyID = m.belongsAgent
            where modelType = 1 or m.belongsAgent = pid) as MemberCount,
           (select count(*) from tmp_outlook_proxy t where t.ProxyID <> pid) as ProxyCount,
           (select p.score from Proxy p where p.ProxyID = pid) as Score,
           (select cast(ifnull(sum(p.score), 0) as signed) from Proxy p join tmp_outlook_proxy t on t.ProxyID = p.ProxyID
            where p.ProxyID <> pid) as ProxyTotalScore,
           (select count(*) from Members m join tmp_outlook_proxy t on t.ProxyID = m.belongsAgent
            where (modelType = 1 or m.belongsAgent = pid)
              and exists (select 1 from GameRecord g where g.UserID = m.UserID and g.RecordTime >= now() - interval 7 day)) as ActiveMemberCount,
           (select count(*) from Members m join tmp_outlook_proxy t on t.ProxyID = m.belongsAgent
            where (modelType = 1 or m.belongsAgent = pid) and m.IsOnLine) as OnlineMembers,
           (select cast(ifnull(sum(m.Score + m.InsureScore), 0) as signed) from Members m join tmp_outlook_proxy t on t.ProxyID = m.belongsAgent
            where modelType = 1 or m.belongsAgent = pid) as MemberTotalScore,
           (select count(*) from Members m join tmp_outlook_proxy t on t.ProxyID = m.belongsAgent
            where (modelType = 1 or m.belongsAgent = pid) and m.RegisterDate >= curdate()) as AddMemberCount,
           (select count(*) from PayOrder o join tmp_outlook_proxy t on t.ProxyID = o.ProxyId where (modelType = 1 or o.ProxyId = pid)
            and o.OrderType = 200 and o.OrderTime >= curdate()) as RechargeCount,
           (select count(*) from PayOrder o join tmp_outlook_proxy t on t.ProxyID = o.ProxyId where (modelType = 1 or o.ProxyId = pid)
            and o.OrderType = 200 and o.OrderStatus = 1 and o.OrderTime >= curdate()) as RechargeSuccessCount,
           (select count(*) from PayOrder o join tmp_outlook_proxy t on t.ProxyID = o.ProxyId where (modelType = 1 or o.ProxyId = pid)
            and o.OrderType = 201 and o.OrderTime >= curdate()) as WithdrawCount,
           (select count(*) from PayOrder o join tmp_outlook_proxy t on t.ProxyID = o.ProxyId where (modelType = 1 or o.ProxyId = pid)
            and o.OrderType = 201 and o.OrderStatus = 1 and o.OrderTime >= curdate()) as WithdrawSuccessCount,
           (select cast(ifnull(sum(g.Revenue), 0) as signed) from GameRecord g join Members m on m.UserID = g.UserID
            join tmp_outlook_proxy t on t.ProxyID = m.belongsAgent where modelType = 1 or m.belongsAgent = pid) as MemberAllTax,
           (select cast(ifnull(sum(g.Revenue), 0) as signed) from GameRecord g join Members m on m.UserID = g.UserID
            join tmp_outlook_proxy t on t.ProxyID = m.belongsAgent where m.belongsAgent <> pid) as ProxyAllTax,
           (select p.allTax from Proxy p where p.ProxyID = pid) as MyProfit,
           (select cast(ifnull(sum(p.allTax), 0) as signed) from Proxy p join tmp_outlook_proxy t on t.ProxyID = p.ProxyID
            where p.ProxyID <> pid) as ProxyAllSendProfit) x;
    drop temporary table tmp_outlook_proxy;
end //

-- 代理名下（含下级代理）会员当日输赢排行：第一个表赢分前10名，第二个表输分前10名（输赢分 Score，手机版首页读 nvalue）
create procedure TMG_USER_byproxy_winrank(in ProxyId int, in RankDate datetime)
begin
    drop temporary table if exists tmp_winrank;
    create temporary table tmp_winrank as
    select m.UserID, m.UserName, m.NickName, cast(sum(g.ChangeMoney) as signed) as Score, cast(sum(g.ChangeMoney) as signed) as nvalue
    from GameRecord g
    join Members m on m.UserID = g.UserID
    join vProxyLowerUsers l on l.LowerUserId = m.belongsAgent and l.ProxyId = ProxyId
    where g.RecordTime >= date(RankDate) and g.RecordTime < date(RankDate) + interval 1 day
    group by m.UserID, m.UserName, m.NickName;

    select * from tmp_winrank where Score > 0 order by Score desc, UserID limit 10;
    select * from tmp_winrank where Score < 0 order by Score, UserID limit 10;
    drop temporary table tmp_winrank;
end //

-- 代理的全部下级代理（含自身）
create procedure TMG_PROXY_REPROT_LOW_USER_GetLowerUsers(in ProxyId int)
begin
    select l.LowerUserId from vProxyLowerUsers l where l.ProxyId = ProxyId;
end //

-- 代理（含下级代理）的会员列表：UserName、UserID（0 不查）、LowerProxyId 下级代理（0 不查）、Nullity 冻结状态（-1 不查）；
-- DoCount 1 返回条数；StartIndex、EndIndex 为从1起的行号（StartIndex 0 不分页）；OrderByStr 为空时按会员ID倒序
create procedure TMG_PROXY_BACK_User_GetUsers(in ProxyID int, in UserName varchar(50), in UserID int, in StartIndex int, in EndIndex int,
    in DoCount smallint, in LowerProxyId int, in Nullity int, in OrderByStr varchar(200))
begin
    set @gu_proxy = ProxyID, @gu_name = UserName, @gu_user = UserID, @gu_lower = LowerProxyId, @gu_nullity = Nullity,
        @gu_start = StartIndex, @gu_end = EndIndex;
    set @gu_from = ' from vProxyMemberInfo a
        where a.ProxyId in (select l.LowerUserId from vProxyLowerUsers l where l.ProxyId = @gu_proxy)
          and (@gu_name is null or @gu_name = '''' or a.UserName = @gu_name) and (@gu_user <= 0 or a.UserID = @gu_user)
          and (@gu_lower <= 0 or a.ProxyId = @gu_lower) and (@gu_nullity < 0 or a.Nullity = @gu_nullity)';
    if DoCount = 1 then
        set @gu_sql = concat('select count(*)', @gu_from);
    else
        set @gu_sql = concat('select * from (select a.*, row_number() over (order by ',
            ifnull(nullif(trim(OrderByStr), ''), 'a.UserID desc'), ') as RowNum', @gu_from,
            ') t where @gu_start = 0 or t.RowNum between @gu_start and @gu_end order by t.RowNum');
    end if;
    prepare gu_stmt from @gu_sql;
    execute gu_stmt;
    deallocate prepare gu_stmt;
end //

-- 代理添加会员：ReturnValue 0 账号为空或所属代理不存在、已冻结，1 账号已存在，2 成功
create procedure TMG_USER_INTER_AddUser(in UserName varchar(50), in Password varchar(64), in RecommendName varchar(50), in Phone varchar(50),
    in QQ varchar(50), in Sex smallint, in IpAdderss varchar(50), in BelongsAgent int, in IP varchar(50), in RegisterMachine varchar(50),
    in RealName varchar(50), in HandlerUserAccount varchar(50), out ReturnValue smallint)
begin
    declare agent int default BelongsAgent;
    declare recommendId int default null;
    if ifnull(UserName, '') = '' or not exists (select 1 from Proxy p where p.ProxyID = agent and not p.freezeState) then
        set ReturnValue = 0;
    elseif exists (select 1 from Members m where m.UserName = UserName) then
        set ReturnValue = 1;
    else
        set recommendId = (select p.ProxyID from Proxy p where p.account = RecommendName);
        insert into Members(UserName, NickName, Password, RealName, Sex, Phone, QQ, belongsAgent, RecommendUserType,
                            RecommendUserName, RecommendUserId, OtherOperator, RegisterDate, RegisterIP, RegisterMachine)
        values (UserName, UserName, Password, ifnull(RealName, ''), ifnull(Sex, 0), ifnull(Phone, ''), ifnull(QQ, ''), agent, 1,
                ifnull(RecommendName, ''), ifnull(recommendId, 0), ifnull(HandlerUserAccount, ''), now(), ifnull(IP, ''), ifnull(RegisterMachine, ''));
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        values (agent, '添加会员', concat('添加会员 ', UserName, '(', last_insert_id(), ')'), ifnull(IP, ''), ifnull(HandlerUserAccount, ''), now());
        set ReturnValue = 2;
    end if;
end //

-- 代理修改直属会员资料：密码、银行密码为空时不改；NewProxyId 非0时把会员转到该代理（须是本代理或其下级代理）
-- ReturnValue 5 成功，1 会员不存在或不是直属会员，2 新代理不在本代理之下
create procedure TMG_USER_Change_UserBaseBYProxy(in ProxyId int, in UserID int, in Password varchar(64), in RealName varchar(50),
    in Phone varchar(50), in QQ varchar(50), in NewProxyId int, in IP varchar(50), in HandlerUserAccount varchar(50),
    in BankPassword varchar(64), out ReturnValue smallint)
begin
    declare pid int default ProxyId;
    declare uid int default UserID;
    declare target int default ifnull(nullif(NewProxyId, 0), ProxyId);
    if not exists (select 1 from Members m where m.UserID = uid and m.belongsAgent = pid) then
        set ReturnValue = 1;
    elseif not exists (select 1 from vProxyLowerUsers l where l.ProxyId = pid and l.LowerUserId = target) then
        set ReturnValue = 2;
    else
        update Members m
        set m.Password = case when ifnull(Password, '') = '' then m.Password else Password end,
            m.BankPassword = case when ifnull(BankPassword, '') = '' then m.BankPassword else BankPassword end,
            m.RealName = ifnull(RealName, ''), m.Phone = ifnull(Phone, ''), m.QQ = ifnull(QQ, ''),
            m.belongsAgent = target
        where m.UserID = uid;
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        select pid, '修改会员', concat('修改会员 ', m.UserName, '(', uid, ')',
                                       case when target <> pid then concat('，转到代理 ', target) else '' end),
               ifnull(IP, ''), ifnull(HandlerUserAccount, ''), now()
        from Members m where m.UserID = uid;
        set ReturnValue = 5;
    end if;
end //

delimiter ;
