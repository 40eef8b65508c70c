-- The example's database, its stored procedure and a login (anna / secret, member of the administrators' group 1).
CREATE DATABASE IF NOT EXISTS nordalix_example;
USE nordalix_example;
DROP PROCEDURE IF EXISTS csp_squares;
DELIMITER //
-- One row per number from 1 to Number with its square; Total gets Total plus the sum of the squares.
CREATE PROCEDURE csp_squares(IN Number INT, INOUT Total INT, OUT ReturnValue INT)
BEGIN
    WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < Number)
    SELECT i AS number, i * i AS square FROM n;
    SET Total = COALESCE(Total, 0) + (SELECT SUM(i * i) FROM (WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < Number) SELECT i FROM n) s);
    SET ReturnValue = Number;
END //
DELIMITER ;
INSERT INTO ldc.users (name, password) VALUES ('anna', SHA2('secret', 256)) ON DUPLICATE KEY UPDATE password = VALUES(password);
INSERT IGNORE INTO ldc.groupmembers (iduser, idgroup) SELECT id, 1 FROM ldc.users WHERE name = 'anna';
