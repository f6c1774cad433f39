-- ObteVel database: pay orders (recharge 200 / withdrawal 201) made by the game's clients: lists, totals, approve, cancel.
-- Written from the DAL's parameters (DAL PayOrder, ProxyInfo.DealWithPayOrder) and what the served pages and handlers read.
-- The list procedures page through TMG_PageQuery_MemberScore (11_member_score.sql).

delimiter //

-- 订单列表的查询语句：各条件为 0（状态为 99，时间、处理人为空）时不限
create function PayOrder_Query(ProxyId int, UserId int, OrderStatus int, OrderType int, StartDate datetime, EndDate datetime,
                               Category int, HandlerUserAccount varchar(50)) returns text
begin
    return concat(
        'select o.OrderId, o.OrderNo, o.UserId, m.UserName, o.ProxyId, p.account as ProxyAccount, o.OrderStatus, o.OrderType,',
        ' o.orderCategory, o.PayAmount, o.GameAmount, o.OrderTime, o.submitRemark, o.CancelRemark, o.HandlerUserAccount,',
        ' o.HandleTime, o.ThreeOrderNo',
        ' from PayOrder o left join Members m on m.UserID = o.UserId left join Proxy p on p.ProxyID = o.ProxyId where 1 = 1',
        case when coalesce(ProxyId, 0) <> 0 then concat(' and o.ProxyId = ', ProxyId) else '' end,
        case when coalesce(UserId, 0) <> 0 then concat(' and o.UserId = ', UserId) else '' end,
        case when coalesce(OrderStatus, 99) <> 99 then concat(' and o.OrderStatus = ', OrderStatus) else '' end,
        case when coalesce(OrderType, 0) <> 0 then concat(' and o.OrderType = ', OrderType) else '' end,
        case when StartDate is not null then concat(' and o.OrderTime >= ', quote(StartDate)) else '' end,
        case when EndDate is not null then concat(' and o.OrderTime <= ', quote(EndDate)) else '' end,
        case when coalesce(Category, 0) <> 0 then concat(' and o.orderCategory = ', Category) else '' end,
        case when trim(coalesce(HandlerUserAccount, '')) <> '' then concat(' and o.HandlerUserAccount = ', quote(trim(HandlerUserAccount)))
             else '' end);
end //

-- 按会员、状态、类型、时间段、类别、处理人查询订单（分页；DoCount 1 返回总数）
create procedure PR_GetUserPayOrders_v2(in ProxyId int, in UserId int, in OrderStatus int, in OrderType int, in StartDate datetime,
                                        in EndDate datetime, in Category int, in StartIndex int, in EndIndex int, in DoCount int,
                                        in HandlerUserAccount varchar(50), in OrderByStr varchar(200))
begin
    call TMG_PageQuery_MemberScore(PayOrder_Query(ProxyId, UserId, OrderStatus, OrderType, StartDate, EndDate, Category, HandlerUserAccount),
        StartIndex, EndIndex, DoCount, replace(OrderByStr, '+', ','), 'OrderTime desc, OrderId desc');
end //

-- 按状态查询订单（待处理订单列表），orderTime 不为空时只查该时间以后的订单（分页；DoCount 1 返回总数）
create procedure PR_GetUserPayOrders_v3(in ProxyId int, in UserId int, in OrderStatus int, in OrderType int, in orderTime datetime,
                                        in Category int, in StartIndex int, in EndIndex int, in DoCount smallint, in OrderByStr varchar(200))
begin
    call TMG_PageQuery_MemberScore(PayOrder_Query(ProxyId, UserId, OrderStatus, OrderType, orderTime, null, Category, null),
        StartIndex, EndIndex, DoCount, replace(OrderByStr, '+', ','), 'OrderTime desc, OrderId desc');
end //

-- 同一条件下已完成订单的合计：上分（充值 200）与下分（提现 201）的金币数和人民币数
create procedure PR_StatisticUserPayOrders_v2(in ProxyId int, in UserId int, in OrderStatus int, in OrderType int, in StartDate datetime,
                                              in EndDate datetime, in Category int, in HandlerUserAccount varchar(50))
begin
    select cast(coalesce(sum(case when o.OrderType = 200 then o.GameAmount end), 0) as signed) as totalUpScore,
           cast(coalesce(sum(case when o.OrderType = 200 then o.PayAmount end), 0) as signed) as totalUpScoreRMB,
           cast(coalesce(sum(case when o.OrderType = 201 then o.GameAmount end), 0) as signed) as totalDownScore,
           cast(coalesce(sum(case when o.OrderType = 201 then o.PayAmount end), 0) as signed) as totalDownScoreRMB
    from PayOrder o
    where o.OrderStatus = 1
      and (coalesce(ProxyId, 0) = 0 or o.ProxyId = ProxyId)
      and (coalesce(UserId, 0) = 0 or o.UserId = UserId)
      and (coalesce(OrderStatus, 99) = 99 or o.OrderStatus = OrderStatus)
      and (coalesce(OrderType, 0) = 0 or o.OrderType = OrderType)
      and (StartDate is null or o.OrderTime >= StartDate)
      and (EndDate is null or o.OrderTime <= EndDate)
      and (coalesce(Category, 0) = 0 or o.orderCategory = Category)
      and (trim(coalesce(HandlerUserAccount, '')) = '' or o.HandlerUserAccount = trim(HandlerUserAccount));
end //

-- 代理（或其操作员）处理其会员的订单：OrderStatus 1 完成，-1 取消
-- 充值完成：代理分数转给会员（上分记录 Calculated 0）；提现完成：会员提交时已扣下的分数归代理（在线下分记录 Calculated 2）；
-- 提现取消：扣下的分数还给会员；充值取消不动分数。写操作日志。
-- isOK 0 成功，1 订单已处理，2 代理分数不足，3 订单不存在或不是该代理会员的订单，4 操作状态错误
create procedure USP_UpdatePayOrder(in OperatorId int, in OperatorType smallint, in OrderId int, in OrderStatus int,
                                    in CancelRemark varchar(200), in IP varchar(50), in handlerUserAccount varchar(50),
                                    out isOK smallint)
begin
    declare ostatus int default null;
    declare otype int;
    declare ouser int;
    declare oamount bigint;
    declare ono varchar(50);
    declare pscore bigint;
    declare mscore bigint;
    declare mname varchar(50);
    declare exit handler for sqlexception
    begin
        rollback;
        resignal;
    end;
    start transaction;
    select o.OrderStatus, o.OrderType, o.UserId, o.GameAmount, o.OrderNo into ostatus, otype, ouser, oamount, ono
    from PayOrder o where o.OrderId = OrderId and o.ProxyId = OperatorId for update;
    select p.score into pscore from Proxy p where p.ProxyID = OperatorId for update;
    select m.Score, m.UserName into mscore, mname from Members m where m.UserID = ouser for update;
    if ostatus is null then
        set isOK = 3;
    elseif OrderStatus not in (1, -1) then
        set isOK = 4;
    elseif ostatus <> 0 then
        set isOK = 1;
    elseif OrderStatus = 1 and otype = 200 and pscore < oamount then
        set isOK = 2;
    else
        if OrderStatus = 1 and otype in (200, 201) then
            update Proxy p set p.score = p.score + case when otype = 200 then -oamount else oamount end where p.ProxyID = OperatorId;
            update Members m set m.Score = m.Score + case when otype = 200 then oamount else 0 end,
                   m.totalUpScore = m.totalUpScore + case when otype = 200 then oamount else 0 end,
                   m.totalDownScore = m.totalDownScore + case when otype = 201 then oamount else 0 end
            where m.UserID = ouser;
            insert into ScoreChangeRecord(SerialNumber, SrcScore, Operator, Target, ChangeScore, Calculated, Type, IP, HandlerUserAccount, CreateTime)
            values (ono, mscore, OperatorId, ouser, oamount, case when otype = 200 then 0 else 2 end, 0, IP, handlerUserAccount, now());
        elseif OrderStatus = -1 and otype = 201 then
            update Members m set m.Score = m.Score + oamount where m.UserID = ouser;
        end if;
        update PayOrder o set o.OrderStatus = OrderStatus, o.CancelRemark = coalesce(CancelRemark, o.CancelRemark),
               o.HandlerUserAccount = coalesce(handlerUserAccount, ''), o.HandleTime = now()
        where o.OrderId = OrderId;
        insert into OperateRecord(userId, operateType, operateContent, operateIp, beOperatePerson, operateTime)
        values (OperatorId, case when OrderStatus = 1 then '订单处理' else '取消订单' end,
                concat(case when OrderStatus = 1 then '完成' else '取消' end, case when otype = 201 then '提现' else '充值' end, '订单', ono,
                       '，金币', oamount, '，操作人', coalesce(handlerUserAccount, '')),
                IP, coalesce(mname, ''), now());
        set isOK = 0;
    end if;
    commit;
end //

delimiter ;
